/*
 * Serializable record pairing a letter name with its cube and sound objects.
 */
using System;
using UnityEngine;

[Serializable]
public class LetterStruct {
    public string name;

    public GameObject cube;

    public GameObject sound;
}
