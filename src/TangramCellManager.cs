/*
 * One cell of the tangram grid. In play mode it clones a triangle, a rectangle and ghost versions
 * of both at its position, all hidden. Its state is a code from 0 to 5: 0 is empty, 5 shows the
 * rectangle, and 1 to 4 show the triangle turned (code - 1) * 90 degrees about y.
 * SetCombinationNumber writes the code and filled, and GetCombinationNumber reads it back from
 * what is rendered. SetGhostNumber previews a code on the ghosts without touching filled.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
[ExecuteInEditMode]
public class TangramCellManager : MonoBehaviour
{
	public Transform level;
    public TangramColliders colliders;
    public TangramPrimitives primitives;
    [HideInInspector]
    public GameObject ghostTriangle;
    [HideInInspector]
    public GameObject ghostRectangle;
    [HideInInspector]
    public GameObject triangle;
    [HideInInspector]
    public GameObject rectangle;
    [HideInInspector]
    public bool filled;
    TangramStageEditor stageEditor;
	
	Vector3 tempVec;

    public virtual void Awake()
    {
        // The component also runs in edit mode, so cloning only while playing keeps the clones out
        // of the edited scene.
        if (Application.isPlaying)
        {
            if (!stageEditor) 
				stageEditor = (TangramStageEditor)GameObject.FindObjectOfType(typeof(TangramStageEditor));

            triangle = (GameObject)Instantiate(primitives.triangle, transform.position, primitives.triangle.transform.rotation);
            rectangle = (GameObject)Instantiate(primitives.rectangle, transform.position, primitives.rectangle.transform.rotation);
            ghostTriangle = (GameObject)Instantiate(primitives.ghostTriangle, transform.position, primitives.ghostTriangle.transform.rotation);
            ghostRectangle = (GameObject)Instantiate(primitives.ghostRectangle, transform.position, primitives.ghostRectangle.transform.rotation);

			triangle.transform.parent = level;
			rectangle.transform.parent = level;

			// Ghosts go under the stage editor's instancesParent when one exists. Otherwise they
			// stay at the scene root.
			if(stageEditor && stageEditor.instancesParent)
			{
				ghostTriangle.transform.parent = stageEditor.instancesParent.transform;
				ghostRectangle.transform.parent = stageEditor.instancesParent.transform;
			}

            // The cell-name suffix tells apart the clones that belong to different cells.
            triangle.name += "_" + gameObject.name;
            rectangle.name += "_" + gameObject.name;
            triangle.GetComponent<Renderer>().enabled = false;
            rectangle.GetComponent<Renderer>().enabled = false;
            ghostTriangle.GetComponent<Renderer>().enabled = false;
            ghostRectangle.GetComponent<Renderer>().enabled = false;
        }

    }
    public virtual int GetCombinationNumber()
    {
        // The rectangle is checked first, so it wins if both renderers are on. Rounding and % 4
        // absorb float drift: y = 180 gives 2 + 1 = 3, while y = 359.9 rounds to 4, % 4 gives 0,
        // and the code is 1.
        if(rectangle.GetComponent<Renderer>().enabled == true)
            return 5;
        else if (triangle.GetComponent<Renderer>().enabled == true)
            return Mathf.RoundToInt(triangle.transform.eulerAngles.y / 90) % 4 + 1;
		
        return 0;
    }
    public virtual void SetCombinationNumber(int number)
    {
        // Only the zero branch clears filled again, so any code above 0 marks the cell filled.
        filled = true;
        
        if (number == 5)
        {
            rectangle.GetComponent<Renderer>().enabled = true;
            triangle.GetComponent<Renderer>().enabled = false;
        }
        else if (number > 0)
        {
            rectangle.GetComponent<Renderer>().enabled = false;
            triangle.GetComponent<Renderer>().enabled = true;
			tempVec = triangle.transform.eulerAngles;
            tempVec.y = (number - 1) * 90;
            triangle.transform.eulerAngles = tempVec;
        }
        else
        {
            filled = false;
            rectangle.GetComponent<Renderer>().enabled = false;
            triangle.GetComponent<Renderer>().enabled = false;
        }
    }
    public virtual void ResetGhostNumber()
    {
        ghostRectangle.GetComponent<Renderer>().enabled = false;
        ghostTriangle.GetComponent<Renderer>().enabled = false;
    }
    public virtual void SetGhostNumber(int number)
    {
        if (number == 5)
        {
            ghostRectangle.GetComponent<Renderer>().enabled = true;
            ghostTriangle.GetComponent<Renderer>().enabled = false;
        }
        else if (number > 0)
        {
            ghostRectangle.GetComponent<Renderer>().enabled = false;
            ghostTriangle.GetComponent<Renderer>().enabled = true;
			tempVec = ghostTriangle.transform.eulerAngles;
            tempVec.y = (number - 1) * 90;
            ghostTriangle.transform.eulerAngles = tempVec;
        }
        else
        {
            ghostRectangle.GetComponent<Renderer>().enabled = false;
            ghostTriangle.GetComponent<Renderer>().enabled = false;
        }
    }
    
    public virtual void SetLayer(int layer)
    {
        // Only the main pieces change layer; the ghosts keep theirs.
        rectangle.gameObject.layer = layer;
        triangle.gameObject.layer = layer;
    }

    public virtual void Main()
    {

    }
}
