/*
 * Serializable record linking a sceneID to a lexikonID, plus an optional special container name
 * and a forced child index, both set by the four-argument constructor.
 */
using System;

[Serializable()]
public class ContainerInfo
{
    public string lexikonID;
    public string sceneID;
    public string specialContainer;
    public int forcedChildIndex;

    public ContainerInfo(string sceneID, string lexikonID)
    {
        this.sceneID = sceneID;
        this.lexikonID = lexikonID;
        this.specialContainer = string.Empty;
        // The two-argument form defaults to an empty special container and a forced child index of
        // -1.
        this.forcedChildIndex = -1;
    }

    public ContainerInfo(string sceneID, string lexikonID, string specialContainer, int forcedChildIndex)
    {
        this.sceneID = sceneID;
        this.lexikonID = lexikonID;
        this.specialContainer = specialContainer;
        this.forcedChildIndex = forcedChildIndex;
    }
}
