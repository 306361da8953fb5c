/*
 * Runs a map-clicking quiz built on LogicQuizClickTortTopoCsatak: each frame in play mode it casts
 * a ray from the current camera through the mouse, treats the nearest hit collider as the
 * pointed-at click object, and either shows info for it or grades it as an answer. Awake prepares,
 * for every click object, parallel arrays of affected GameObjects and their original colors, which
 * the flashing loop in Update later reads by the same index. Entering and leaving the quiz logic
 * switches a separate list of excluded colliders off and back on around the base behavior. In the
 * editor, Update instead services reference and color requests and rebuilds color-data labels.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LogicQuizClickTortTopoCsatakNemetorszagKozigazgatas : LogicQuizClickTortTopoCsatak
{
    /// <summary>
    /// Colliders switched off while the quiz logic is entered and switched back on when it exits.
    /// </summary>
    public Collider[] excludedColliders = new Collider[0];
    /// <summary>
    /// Scratch value reused by the hover-highlight loop to change only the alpha of a material
    /// color.
    /// </summary>
    private Color tempColor;

    public override void Awake()
    {
        cameraLinkManager = (CameraLinkManager) UnityEngine.Object.FindObjectOfType(typeof(CameraLinkManager));
        // In play mode the lookup arrays are built; outside play mode only references are
        // refreshed.
        if (Application.isPlaying)
        {
            int index = 0;
            int rendererIndex = 0;
            this.commonClickHandler = new CommonClickHandler(10f, 0.025f);
            for (index = 0; index < this.clickObjects.Length; index++)
            {
                this.clickObjects[index].index = index;
                if ((this.clickObjects[index] != null) && this.clickObjects[index].@object)
                {
                    // objects and originalObjectColors are filled in the same order, so
                    // originalObjectColors[i] always describes objects[i]. Entry 0 is the click
                    // object itself, followed by one entry per Renderer returned by
                    // GetComponentsInChildren.
                    this.clickObjects[index].objects = new GameObject[0];
                    this.clickObjects[index].objects = (GameObject[]) RuntimeServices.AddArrays(typeof(GameObject), this.clickObjects[index].objects, new GameObject[] { this.clickObjects[index].@object });
                    this.clickObjects[index].originalObjectColors = new LogicQuizClickObjectColorData[0];
                    this.clickObjects[index].originalObjectColors = (LogicQuizClickObjectColorData[]) RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorData), this.clickObjects[index].originalObjectColors, new LogicQuizClickObjectColorData[] { new LogicQuizClickObjectColorData(this.clickObjects[index].@object.GetComponent<Renderer>()) });
                    Component[] componentsInChildren = this.clickObjects[index].@object.GetComponentsInChildren(typeof(Renderer));
                    rendererIndex = 0;
                    Component[] renderers = componentsInChildren;
                    for (int count = renderers.Length; rendererIndex < count; rendererIndex++)
                    {
                        this.clickObjects[index].objects = (GameObject[]) RuntimeServices.AddArrays(typeof(GameObject), this.clickObjects[index].objects, new GameObject[] { ((Renderer) renderers[rendererIndex]).gameObject });
                        this.clickObjects[index].originalObjectColors = (LogicQuizClickObjectColorData[]) RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorData), this.clickObjects[index].originalObjectColors, new LogicQuizClickObjectColorData[] { new LogicQuizClickObjectColorData((Renderer) renderers[rendererIndex]) });
                    }
                }
            }
            // Play starts with every click collider disabled and the click meshes hidden.
            this.SetCollidersEnabled(false);
            this.HideClickMeshes();
        }
        else
        {
            this.UpdateReferences();
        }
    }

    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        // Base enter logic runs first, and then the excluded colliders are disabled. Update keeps
        // only the nearest RaycastAll hit, so an excluded collider left enabled in front of a
        // click mesh would take that hit instead.
        this.SetExcludedCollidersEnabled(false);
    }

    public virtual void SetExcludedCollidersEnabled(bool state)
    {
        int index = 0;
        index = 0;
        while (index < this.excludedColliders.Length)
        {
            this.excludedColliders[index].enabled = state;
            index++;
        }
    }

    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
        this.SetExcludedCollidersEnabled(true);
    }

    /// <summary>
    /// Selects info content by GameObject. The first entry of _params is read as the target. If
    /// _params is empty or its first entry is not a GameObject, target stays null. Only the first
    /// click object whose object equals the target is used.
    /// </summary>
    public virtual void SwitchContent(object[] _params)
    {
        int index = 0;
        GameObject target = null;
        if (_params.Length > 0)
        {
            target = _params[0] as GameObject;
        }
        for (index = 0; index < this.clickObjects.Length; index++)
        {
            if (this.clickObjects[index].@object == target)
            {
                this.infoId = index;
                this.SwitchContent(true);
                break;
            }
        }
    }

    public override void Update()
    {
        // Marks the data as loaded once the language XML exists; the flag is never cleared here.
        if (!this.dataLoaded && (kData.language.dataXML != null))
        {
            this.dataLoaded = true;
        }
        // While no feedback is pending and the answer has been rated, DoWhatNext runs every frame.
        if (!this.feedback && (this.answerRating != QuizRating.Pending))
        {
            this.DoWhatNext();
        }
        if (Application.isPlaying && (this.commonClickHandler != null))
        {
            int index;
            int objectIndex;
            int materialIndex;
            if (this.isActive)
            {
                kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
                RaycastHit[] hits = null;
                // The ray uses the current camera's culling mask and has no distance limit.
                // RaycastAll returns hits in no particular order, so the loop below keeps the
                // smallest distance, and hitIndex stays -1 when nothing was hit.
                hits = Physics.RaycastAll(currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, currentCamera.GetComponent<Camera>().cullingMask);
                float closestDistance = float.PositiveInfinity;
                int hitIndex = -1;
                for (index = 0; index < hits.Length; index++)
                {
                    RaycastHit hit = hits[index];
                    if (hit.collider && (hit.distance < closestDistance))
                    {
                        closestDistance = hit.distance;
                        hitIndex = index;
                    }
                }
                // Hover highlighting is on only when highlightColliderAlpha is positive. The
                // hovered click mesh gets that alpha and every other click mesh gets
                // defaultColliderAlpha; their RGB values are kept. For example, with 0.5 and 0 the
                // mesh under the pointer is set to alpha 0.5 and the rest to 0.
                if (this.highlightColliderAlpha > 0f)
                {
                    int clickIndex = 0;
                    LogicQuizClickObjectData[] clickObjects = this.clickObjects;
                    for (int count = clickObjects.Length; clickIndex < count; clickIndex++)
                    {
                        if ((((hitIndex > -1) && hits[hitIndex].collider) && hits[hitIndex].collider) && (hits[hitIndex].collider == clickObjects[clickIndex].click))
                        {
                            this.tempColor = clickObjects[clickIndex].click.gameObject.GetComponent<Renderer>().material.color;
                            this.tempColor.a = this.highlightColliderAlpha;
                            clickObjects[clickIndex].click.gameObject.GetComponent<Renderer>().material.color = this.tempColor;
                            continue;
                        }
                        this.tempColor = clickObjects[clickIndex].click.gameObject.GetComponent<Renderer>().material.color;
                        this.tempColor.a = this.defaultColliderAlpha;
                        clickObjects[clickIndex].click.gameObject.GetComponent<Renderer>().material.color = this.tempColor;
                    }
                }
                this.commonClickHandler.Update();
                // A click counts only when the camera exists, is not flying, and the quiz is
                // clickable.
                if ((this.commonClickHandler.leftButton.click && currentCamera) && (!currentCamera.IsFlying() && this.clickable))
                {
                    if (this.type == LogicQuizClickTortTopoCsatakGameType.Info)
                    {
                        // In Info mode, clicking empty space sets infoId to -1 before the content
                        // is switched.
                        if (hitIndex > -1)
                        {
                            this.infoId = base.GetInfoId(hits[hitIndex].collider);
                        }
                        else
                        {
                            this.infoId = -1;
                        }
                        this.SwitchContent(true);
                    }
                    else if (((this.type == LogicQuizClickTortTopoCsatakGameType.Game) && (hitIndex > -1)) && (this.rightClickObjects.Length > 0))
                    {
                        // A hit collider that belongs to no click object gives -1, and the click
                        // is then ignored.
                        objectIndex = base.GetClickObjectIndexByCollider(hits[hitIndex].collider);
                        if (objectIndex > -1)
                        {
                            LogicQuizClickObjectData data = this.clickObjects[objectIndex];
                            if (base.IsClickObjectInArray(data, this.rightClickObjects))
                            {
                                base.DoRight(this.rightClickObjects);
                            }
                            else
                            {
                                base.DoWrong(this.rightClickObjects, data);
                                if ((this.rightClickObjects[0] != null) && this.rightClickObjects[0].camera)
                                {
                                    base.StartCoroutine_Auto(base.DoSwitchCamera(((UnityEngine.Object) this.rightClickObjects[0].camera).name, this.cameraSwitchDelay));
                                }
                            }
                            // The question is set again, padded with a newline on each side when
                            // verticalSpace is set. All click colliders are then disabled, so no
                            // further answer can be clicked until something enables them again.
                            this.windowQuiz.SetQuestion(RuntimeServices.op_Addition(RuntimeServices.op_Addition(!this.verticalSpace ? string.Empty : "\n", base.GetQuestion(this.allNodes, this.currentNode, true)), !this.verticalSpace ? string.Empty : "\n"));
                            base.SetCollidersEnabled(false);
                        }
                    }
                }
                // The click handler is reset on every active frame after its state has been read.
                this.commonClickHandler.Reset();
                // If the info window has been closed while hideAndShow is set and an info id is
                // selected, the content is shown again once. The argument is true only in Info
                // mode.
                if (((this.windowInfo && this.hideAndShow) && (this.infoId > -1)) && !this.windowInfo.enabled)
                {
                    this.SwitchContent(this.type == LogicQuizClickTortTopoCsatakGameType.Info);
                    this.hideAndShow = false;
                }
                this.SetSolutionCamera();
            }
            // Flashing runs in play mode even when the quiz is inactive. t = PingPong(time, 0.8) +
            // 0.1 stays between 0.1 and 0.9, so the color never fully reaches either end. For
            // example, at time 1.0 PingPong gives 0.6 and t is 0.7, which puts the color 70% of
            // the way from flashObjectColor back to the original.
            for (index = 0; index < this.flashingIndexes.Length; index++)
            {
                float t = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
                objectIndex = 0;
                while (objectIndex < this.clickObjects[this.flashingIndexes[index]].objects.Length)
                {
                    for (materialIndex = 0; materialIndex < this.clickObjects[this.flashingIndexes[index]].objects[objectIndex].GetComponent<Renderer>().materials.Length; materialIndex++)
                    {
                        // A renderer is recolored only when its stored color count equals its
                        // current material count; otherwise it is left as it is.
                        if (this.clickObjects[this.flashingIndexes[index]].originalObjectColors[objectIndex].materialColor.Length == this.clickObjects[this.flashingIndexes[index]].objects[objectIndex].GetComponent<Renderer>().materials.Length)
                        {
                            this.clickObjects[this.flashingIndexes[index]].objects[objectIndex].GetComponent<Renderer>().materials[materialIndex].color = Color.Lerp(this.clickObjects[this.flashingIndexes[index]].flashObjectColor, this.clickObjects[this.flashingIndexes[index]].originalObjectColors[objectIndex].materialColor[materialIndex], t);
                        }
                    }
                    objectIndex++;
                }
            }
        }
        else
        {
            // createReferences and setAllColor are one-shot requests that are cleared after they
            // run, so each runs once per request.
            if (this.edit.createReferences)
            {
                this.CreateReferences();
                this.edit.createReferences = false;
            }
            if (this.setAllColor)
            {
                this.SetAllColor();
                this.setAllColor = false;
            }
            // Each color-data name is rebuilt as the material name followed by a space and each
            // renderer name. For example, material "Red" with renderers "A" and "B" gives "Red A
            // B".
            LogicQuizClickTortTopoCsatakColorData[] colorData = this.colorData;
            int length = colorData.Length;
            for (int colorIndex = 0; colorIndex < length; colorIndex++)
            {
                if (colorData[colorIndex].material)
                {
                    colorData[colorIndex].name = colorData[colorIndex].material.name;
                }
                int rendererIndex = 0;
                Renderer[] renderers = colorData[colorIndex].renderers;
                int rendererCount = renderers.Length;
                while (rendererIndex < rendererCount)
                {
                    colorData[colorIndex].name = RuntimeServices.op_Addition(colorData[colorIndex].name, RuntimeServices.op_Addition(" ", renderers[rendererIndex].name));
                    rendererIndex++;
                }
            }
        }
        // Click objects are loaded from the XML child at xmlChildIndex only while the list is
        // empty, so this stops running once GetClickObjects has filled it.
        if (((Application.isPlaying && (kData.language.dataXML != null)) && (kData.language.dataXML.children[this.xmlChildIndex] != null)) && (this.clickObjects.Length == 0))
        {
            this.allNodes = kData.language.dataXML.children[this.xmlChildIndex];
            this.GetClickObjects();
        }
    }

    public LogicQuizClickTortTopoCsatakNemetorszagKozigazgatas()
    {
    }
}
