/*
 * Holds four serializable boolean flags named start, reset, prev and next.
 */
using System;
using UnityEngine;

[Serializable]
public class CubeGameControl
{
    public bool start;
    public bool reset;
    public bool prev;
    public bool next;
}
