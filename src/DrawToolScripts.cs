/*
 * Serializable data holders for a drawing tool: line geometry with point, dot and section arrays,
 * and an undo entry pairing game objects with the drawing event type.
 */
using System;
using UnityEngine;

    [Serializable]
    public class DrawToolLineRendererStruct
    {
        /// <summary>
        /// These start empty rather than null, so Length reads zero before any point is added.
        /// </summary>
        public Vector3[] keypoints = new Vector3[0];
        public Transform[] dots = new Transform[0];
        public Transform[] sections = new Transform[0];

        public Vector3[] vertices;
        public Vector3[] triangles;
    }
    
    [Serializable]
    public class DrawToolUndoStackEntity
    {
        public GameObject[] registeredObjects;
        public DrawToolDrawingEventType registeredEvent;


        public DrawToolUndoStackEntity(GameObject[] o, DrawToolDrawingEventType e)
        {
            registeredObjects = o;
            registeredEvent = e;
        }
    }
