/*
 * Serializable group of five colliders: four triangle rotations and one rectangle.
 */
using UnityEngine;

[System.Serializable]
public class TangramColliders {
    public Collider triangle0;
    public Collider triangle90;
    public Collider triangle180;
    public Collider triangle270;
    public Collider rectangle;
}
