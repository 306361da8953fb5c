/*
 * Draws a full-screen GUITexture overlay and animates its alpha to cross between cameras. It does
 * this either as a solid-colour or texture fade that covers the screen and then uncovers it, or as
 * a fade away from a frozen copy of the source camera's view. The Setup overloads resolve the
 * cameras, speed and state, then set the alpha range, colour, texture, layer and screen alignment,
 * and activate the object; DoFading then starts the animation. Update advances smoothTime, eases
 * alpha with SmoothStep, and on reaching the target either turns a fade-out into a fade-in or ends
 * the fade, telling the camera manager if one was found. For CameraView, GetRenderTexture clones
 * the source camera into a temporary camera that renders to a RenderTexture; that camera may
 * follow a live camera, is paused while nothing changes, and is destroyed at the end of the frame
 * after EndFading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
    [System.Serializable]
    public class CameraFader : MonoBehaviour
    {
        /// <summary>
        /// Used only to build the temporary camera's object name.
        /// </summary>
        public  int index;
        /// <summary>
        /// Start and end of the alpha lerp, filled by SetAlpha(state, alpha) during Setup and
        /// replaced by DoFadingIn for the second half of a two-phase fade.
        /// </summary>
        public  float fromAlpha;
        public  float toAlpha;
        public  kCameraControl sourceCamera;
        public  kCameraControl targetCamera;
        public  FadingMethod method;
        public  FadingState state;
        public  float speed;
        /// <summary>
        /// When either is set, every animating Update starts UpdateTemporaryCamera; if both are
        /// set, the source camera wins.
        /// </summary>
        public  bool followSourceCamera;
        public  bool followTargetCamera;
        /// <summary>
        /// When true, Update advances smoothTime by deltaTime * speed and UpdateTransition runs;
        /// when false, smoothTime must be moved from outside through its public field and the
        /// transition is left alone.
        /// </summary>
        public  bool freeInterpolation;
        public  bool useAnaglyph;
        /// <summary>
        /// One-shot triggers, mostly for the inspector: Update runs each one once and clears it, in
        /// the order doFading, endFading, setup.
        /// </summary>
        public  bool doFading;
        public  bool endFading;
        public  bool setup;
        /// <summary>
        /// Fade progress; Update only animates while it is at most 1.
        /// </summary>
        public  float smoothTime;
        private  bool fading;
        private  float currentAlpha;
        private  Texture2D solidFaderTexture;
        private  kCameraControl temporaryCamera;
        /// <summary>
        /// Snapshot of the temporary camera's settings; IsTemporaryCameraStill compares against it
        /// and UpdateTemporaryCameraOriginals refreshes it.
        /// </summary>
        private  CameraOriginalsStruct temporaryCameraOriginals;
        private  kCameraManager cameraManager;
        private  TransitionStruct transition;
        /// <summary>
        /// Undefined compares the temporary camera with its snapshot, Passive always counts it as
        /// still, and Active always counts it as moving.
        /// </summary>
        private  CameraFaderRenderMode renderMode;
        /// <summary>
        /// Scratch values, because Unity's color, pixelInset and position properties hand back
        /// copies that must be edited and then assigned back.
        /// </summary>
        private  Color tempColor;
        private  Vector3 tempPos;
        private  Rect tempPixelInset;
        public  CameraFader() {
            method = FadingMethod.None;
            state = FadingState.None;
            // With speed 1 and freeInterpolation on, smoothTime goes from 0 to 1 in about one
            // second.
            speed = 1f;
            freeInterpolation = true;
            temporaryCameraOriginals = new CameraOriginalsStruct();
            renderMode = CameraFaderRenderMode.Undefined;
        }

        public virtual void Awake()
        {
            // Texture used by SolidColor fades; SetColor tints it.
            solidFaderTexture = (
                        (Texture2D)(Resources.Load(kConstants.CAMERA_FADER_SOLID_TEXTURE, typeof(Texture2D)))
            );
            // May be null; every call on it is guarded.
            cameraManager = (
                        (kCameraManager)FindObjectOfType(typeof(kCameraManager))
            );
            // Every other method reads the GUITexture, so one is added if the object has none.
            if ((GetComponent<GUITexture>() == null)) {
                gameObject.AddComponent(typeof(GUITexture));
            }
            // Hidden until Update sees an alpha above zero.
            GetComponent<GUITexture>().enabled = false;
            AlignToScreen();
        }

        public virtual void Update()
        {
            if (doFading) {
                DoFading();
                doFading = false;
            }
            if (endFading) {
                EndFading();
                endFading = false;
            }
            if (setup) {
                Setup();
                setup = false;
            }
            // Animates only while a fade is active with positive speed. Example: speed 1,
            // deltaTime 0.02 and smoothTime 0.48 give 0.5, and SmoothStep(0,1,0.5) is 0.5, so a
            // fade from 1 to 0 shows alpha 0.5. SmoothStep clamps its input, so the step that
            // pushes smoothTime past 1 lands exactly on toAlpha.
            if (((fading && (speed > 0)) && (smoothTime <= 1f))) {
                if (freeInterpolation) {
                    smoothTime += (Time.deltaTime * speed);
                }
                currentAlpha = Mathf.Lerp(fromAlpha, toAlpha, Mathf.SmoothStep(0, 1f, smoothTime));
                if (((bool)(GetComponent<GUITexture>()))) {
                    tempColor = GetComponent<GUITexture>().color;
                    tempColor.a = currentAlpha;
                    GetComponent<GUITexture>().color = tempColor;
                }
                // On reaching the target, the first half of a two-phase fade hands over to
                // DoFadingIn, which resets smoothTime so animation goes on next frame; a fade-in
                // ends the fade.
                if ((Mathf.Abs((GetComponent<GUITexture>().color.a - toAlpha)) < 0.001f)) {
                    if ((state == FadingState.FadingOut)) {
                        DoFadingIn();
                    } else {
                        if ((state == FadingState.FadingIn)) {
                            EndFading();
                        }
                    }
                }
                // Starts a fresh coroutine on each animating frame.
                if (((followSourceCamera || followTargetCamera))) {
                    StartCoroutine(UpdateTemporaryCamera());
                }
                UpdateTransition();
            }
            // Visibility follows alpha on every frame, even when no fade is running.
            if ((GetComponent<GUITexture>().color.a > 0)) {
                GetComponent<GUITexture>().enabled = true;
            } else {
                GetComponent<GUITexture>().enabled = false;
            }
        }

        /// <summary>
        /// Second half of a colour or texture fade: runs from the current alpha down to 0 from
        /// progress 0, and reports to the manager that the screen is covered.
        /// </summary>
        public virtual void DoFadingIn()
        {
            state = FadingState.FadingIn;
            fromAlpha = GetComponent<GUITexture>().color.a;
            toAlpha = 0;
            smoothTime = 0;
            if (((bool)(cameraManager))) {
                cameraManager.OnFadedOut(this);
            }
        }

        /// <summary>
        /// Needs Setup to have filled fromAlpha, toAlpha and state first; the first animating
        /// Update then starts from fromAlpha.
        /// </summary>
        public virtual void DoFading()
        {
            GetComponent<GUITexture>().enabled = true;
            smoothTime = 0;
            currentAlpha = fromAlpha;
            fading = true;
        }

        /// <summary>
        /// GetRenderTexture switches this to Passive for the loader camera.
        /// </summary>
        public virtual void SetRenderMode(CameraFaderRenderMode _renderMode)
        {
            RenderSharp.Debug.Log(((gameObject.name + " - SetRenderMode") + " " + _renderMode.ToString()));
            renderMode = _renderMode;
        }
        /// <summary>
        /// Pauses or resumes without touching smoothTime, so a resume continues from the same
        /// progress.
        /// </summary>
        public virtual void SetFading(bool enabled)
        {
            fading = enabled;
        }

        /// <summary>
        /// Clears the state, hides the overlay at alpha 0, and notifies the manager. It then stops
        /// the temporary camera at once and leaves its destruction to the end of the frame.
        /// </summary>
        public virtual void EndFading()
        {
            state = FadingState.None;
            fading = false;
            tempColor = GetComponent<GUITexture>().color;
            tempColor.a = 0;
            GetComponent<GUITexture>().color = tempColor;
            GetComponent<GUITexture>().enabled = false;
            if (((bool)(cameraManager))) {
                cameraManager.OnFadedIn(this);
            }
            if (((bool)(temporaryCamera))) {
                followSourceCamera = false;
                followTargetCamera = false;
                temporaryCamera.enabled = false;
                temporaryCamera.GetComponent<Camera>().enabled = false;
            }
            StartCoroutine(DestroyTemporaryCamera());
        }

        /// <summary>
        /// Does nothing without a target camera; without a source, the target serves as both. The
        /// current state field is passed through unchanged.
        /// </summary>
        public virtual void Setup()
        {
            if (((bool)(targetCamera))) {
                if (((bool)(sourceCamera))) {
                    Setup(sourceCamera, targetCamera, method, speed, state);
                } else {
                    Setup(targetCamera, method, speed, state);
                }
            }
        }

        /// <summary>
        /// The target serves as both source and target, and speed comes from its fadingSpeed.
        /// </summary>
        public virtual void Setup(kCameraControl targetCamera, FadingMethod method)
        {
            Setup(targetCamera, targetCamera, method);
        }

        public virtual void Setup(kCameraControl sourceCamera, kCameraControl targetCamera, FadingMethod method)
        {
            // Speed is taken from the target camera's fadingSpeed.
            Setup(sourceCamera, targetCamera, method, targetCamera.fadingSpeed);
        }

        public virtual void Setup(kCameraControl targetCamera, FadingMethod method, float speed)
        {
            Setup(targetCamera, targetCamera, method, speed);
        }

        /// <summary>
        /// Derives state from the method before the full setup; methods SetState does not know
        /// leave the previous state in place.
        /// </summary>
        public virtual void Setup(kCameraControl sourceCamera, kCameraControl targetCamera, FadingMethod method, float speed)
        {
            SetState(method);
            Setup(sourceCamera, targetCamera, method, speed, state);
        }
        /// <summary>
        /// Uses the target as both cameras with the given state.
        /// </summary>
        public virtual void Setup(kCameraControl targetCamera, FadingMethod method, float speed, FadingState state)
        {
            Setup(targetCamera, targetCamera, method, speed, state);
        }

        /// <summary>
        /// Order matters here. SetAlpha(state) fills fromAlpha and toAlpha, then the visible alpha
        /// is forced to 0 so nothing shows before DoFading. For CameraView, SetTexture creates the
        /// temporary camera, which SetupAnaglyph checks for afterwards. A layer of -1 from the
        /// manager leaves the layer as it is.
        /// </summary>
        public virtual void Setup(kCameraControl sourceCamera, kCameraControl targetCamera, FadingMethod method, float speed, FadingState state)
        {
            this.sourceCamera = sourceCamera;
            this.targetCamera = targetCamera;
            this.method = method;
            this.state = state;
            SetSpeed(speed);
            SetAlpha(state);
            SetColor(method, sourceCamera);
            tempColor = GetComponent<GUITexture>().color;
            tempColor.a = 0;
            GetComponent<GUITexture>().color = tempColor;
            SetTexture(method, sourceCamera);
            SetLayer(k.cameraManager.GetFirstUnrenderedLayer());
            AlignToScreen();
            SetupAnaglyph();
            SetActive(true);
        }

        /// <summary>
        /// Acts only when anaglyph is globally on, a temporary camera exists (CameraView), and
        /// useAnaglyph is set. Each run adds another kAnaglyph component to this object.
        /// </summary>
        public virtual void SetupAnaglyph()
        {
            if (((k.anaglyph.activated && ((bool)(temporaryCamera))) && useAnaglyph)) {
                kAnaglyph anaglyph = (
                            (kAnaglyph)(gameObject.AddComponent(typeof(kAnaglyph)))
                );
                anaglyph.activated = true;
                anaglyph.AttachToCamera(temporaryCamera, true);
                anaglyph.ResizeTextures(Screen.width, Screen.height);
            }
        }
        /// <summary>
        /// Uses toCamera as both cameras and derives the state from the method.
        /// </summary>
        public virtual void Setup(FadingStruct _fadingStruct)
        {
            Setup(_fadingStruct.toCamera, _fadingStruct.method, _fadingStruct.speed);
        }

        public virtual void SetTransition(TransitionStruct _transition)
        {
            transition = _transition;
        }

        /// <summary>
        /// Feeds the fader's progress into the transition's smoothTime. For CameraView it is passed
        /// as is. Colour and texture fades take two passes, so each pass fills half: a fade-out at
        /// smoothTime 0.4 gives 0.2, and a fade-in at 0.4 gives 0.7. With state None the value is
        /// 0.
        /// </summary>
        public virtual void UpdateTransition()
        {
            if (((transition != null) && freeInterpolation)) {
                if ((method == FadingMethod.CameraView)) {
                    transition.smoothTime = smoothTime;
                }
                if ((((method == FadingMethod.SolidColor) || 
                    (method == FadingMethod.Texture)))) {
                    float transitionSmoothTime = default(float);
                    if ((state == FadingState.FadingOut)) {
                        transitionSmoothTime = (smoothTime * 0.5f);
                    } else {
                        if ((state == FadingState.FadingIn)) {
                            transitionSmoothTime = (0.5f + (smoothTime * 0.5f));
                        }
                    }
                    transition.smoothTime = transitionSmoothTime;
                }
            }
            // Fog is copied from the source on every animating frame, whatever freeInterpolation
            // says.
            if ((((temporaryCamera != null) && (sourceCamera != null)))) {
                temporaryCamera.fogSettings = sourceCamera.fogSettings;
            }
        }

        /// <summary>
        /// Colour and texture fades start by covering the screen; CameraView starts covered by the
        /// frozen view and only fades in. Any other method leaves state unchanged.
        /// </summary>
        public virtual void SetState(FadingMethod method)
        {
            if (((method == FadingMethod.SolidColor) || 
                (method == FadingMethod.Texture))) {
                state = FadingState.FadingOut;
                return;
            }
            if ((method == FadingMethod.CameraView)) {
                state = FadingState.FadingIn;
            }
        }

        public virtual void SetActive(bool _active)
        {
            gameObject.SetActive(_active);
        }

        /// <summary>
        /// A negative layer means none is available, so the current layer stays.
        /// </summary>
        public virtual void SetLayer(int layer)
        {
            if ((layer > -1)) {
                gameObject.layer = layer;
            }
        }

        /// <summary>
        /// Replaces only RGB and keeps the current alpha.
        /// </summary>
        public virtual void SetColor(Color color)
        {
            if (((bool)(GetComponent<GUITexture>()))) {
                tempColor = GetComponent<GUITexture>().color;
                tempColor.r = color.r;
                tempColor.g = color.g;
                tempColor.b = color.b;
                GetComponent<GUITexture>().color = tempColor;
            }
        }

        public virtual void SetColor(FadingMethod method)
        {
            SetColor(method, null);
        }

        /// <summary>
        /// Texture and CameraView use a 0.5 grey tint. SolidColor uses the source camera's
        /// fadingColor, or black when there is no source. Other methods leave the colour unchanged.
        /// </summary>
        public virtual void SetColor(FadingMethod method, kCameraControl sourceCamera)
        {
            if ((method == FadingMethod.Texture)) {
                SetColor(new Color(0.5f, 0.5f, 0.5f));
                return;
            }
            if ((method == FadingMethod.SolidColor)) {
                if (((bool)(sourceCamera))) {
                    SetColor(sourceCamera.fadingColor);
                    return;
                }
                SetColor(Color.black);
                return;
            }
            if ((method == FadingMethod.CameraView)) {
                SetColor(new Color(0.5f, 0.5f, 0.5f));
            }
        }
        public virtual void SetSpeed(float _speed)
        {
            speed = _speed;
        }

        /// <summary>
        /// Keeps RGB and clamps alpha to between 0 and CAMERA_FADER_MAX_ALPHA.
        /// </summary>
        public virtual void SetAlpha(float alpha)
        {
            if (((bool)(GetComponent<GUITexture>()))) {
                alpha = ClampAlpha(alpha);
                tempColor = GetComponent<GUITexture>().color;
                tempColor.a = alpha;
                GetComponent<GUITexture>().color = tempColor;
            }
        }

        public virtual float ClampAlpha(float alpha)
        {
            return Mathf.Clamp(alpha, 0, kConstants.CAMERA_FADER_MAX_ALPHA);
        }

        /// <summary>
        /// A fade-in starts fully covered and a fade-out starts clear; None leaves fromAlpha and
        /// toAlpha unchanged.
        /// </summary>
        public virtual void SetAlpha(FadingState state)
        {
            if ((state == FadingState.FadingIn)) {
                SetAlpha(state, 1f);
                return;
            }
            if ((state == FadingState.FadingOut)) {
                SetAlpha(state, 0);
            }
        }

        /// <summary>
        /// A fade-out ends at the clamped maximum alpha, which may be below 1; a fade-in always
        /// ends at 0.
        /// </summary>
        public virtual void SetAlpha(FadingState state, float alpha)
        {
            if ((state == FadingState.FadingIn)) {
                fromAlpha = ClampAlpha(alpha);
                toAlpha = 0;
                return;
            }
            if ((state == FadingState.FadingOut)) {
                fromAlpha = ClampAlpha(alpha);
                toAlpha = ClampAlpha(1f);
            }
        }

        /// <summary>
        /// A null texture is ignored, so the previous texture stays.
        /// </summary>
        public virtual void SetTexture(Texture texture)
        {
            if ((((bool)(GetComponent<GUITexture>()) && ((bool)(texture))))) {
                GetComponent<GUITexture>().texture = texture;
            }
        }

        public virtual void SetTexture(FadingMethod method)
        {
            SetTexture(method, null);
        }

        /// <summary>
        /// Texture fades prefer the source's fadingTexture, then its backgroundTexture. Failing
        /// both, they fall back to the solid-colour look while the method field stays Texture.
        /// CameraView needs a source and builds a temporary camera to supply the texture.
        /// </summary>
        public virtual void SetTexture(FadingMethod method, kCameraControl sourceCamera)
        {
            if ((method == FadingMethod.SolidColor)) {
                SetTexture(solidFaderTexture);
                return;
            }
            if ((method == FadingMethod.Texture)) {
                if (((((bool)(sourceCamera)) && ((bool)(sourceCamera.fadingTexture))))) {
                    SetTexture(sourceCamera.fadingTexture);
                    return;
                }
                if (((((bool)(sourceCamera)) && ((bool)(sourceCamera.backgroundTexture))))) {
                    SetTexture(sourceCamera.backgroundTexture);
                    return;
                }
                SetColor(FadingMethod.SolidColor, sourceCamera);
                SetTexture(FadingMethod.SolidColor, sourceCamera);
                return;
            }
            if (((method == FadingMethod.CameraView) && ((bool)(sourceCamera)))) {
                SetTexture(GetRenderTexture(sourceCamera));
            }
        }
        public virtual void OnDestroy()
        {
        }

        public virtual bool IsFading()
        {
            return fading;
        }

        /// <summary>
        /// Captures the current temporary camera before yielding, so a new one assigned by
        /// GetRenderTexture in the same frame is not the one destroyed. After the end of the frame
        /// it stops the camera, releases its target texture through the camera manager, and
        /// destroys its object.
        /// </summary>
        public virtual IEnumerator DestroyTemporaryCamera() {
            kCameraControl temporaryCamera = this.temporaryCamera;
            if (((bool)(temporaryCamera))) {
                yield return new WaitForEndOfFrame();
                temporaryCamera.GetComponent<Camera>().enabled = false;
                temporaryCamera.enabled = false;
                followSourceCamera = false;
                followTargetCamera = false;
                k.cameraManager.DestroyTargetTexture(temporaryCamera);
                temporaryCamera.gameObject.SetActive(false);
                bool destroyTemporaryCamera = true;
                if (destroyTemporaryCamera) {
                    Destroy(temporaryCamera.gameObject);
                }
            }
        }
        /// <summary>
        /// Schedules removal of any previous temporary camera, then clones the source. The clone is
        /// stripped of its child objects and its look-at behaviour, then frozen at the source's
        /// pose. It renders into a new screen-sized texture that GetRenderTexture returns.
        /// </summary>
        public virtual RenderTexture GetRenderTexture(kCameraControl sourceCamera)
        {
            StartCoroutine(DestroyTemporaryCamera());
            if ((sourceCamera.name == kConstants.LOADER_CAMERA_OBJECT)) {
                SetRenderMode(CameraFaderRenderMode.Passive);
            }
            temporaryCamera = (
                        (kCameraControl)(Instantiate(sourceCamera))
            );
            temporaryCamera.ResetCameraAngleOffset();
            System.Type type = typeof(Transform);
            // GetComponentsInChildren includes the clone's own transform, so the check below keeps
            // the root and destroys only the children.
            Component[] components = temporaryCamera.GetComponentsInChildren(type);
            for (int cnt = 0, cnt_list = components.Length; cnt < cnt_list; ++cnt)
            {
                Transform child = (
                                            (Transform)(components[cnt])
                );
                if ((child != temporaryCamera.transform)) {
                    Destroy(child.gameObject);
                }
            }
            if (((bool)(
                        ((kCameraAnimated)(temporaryCamera.gameObject.GetComponent(typeof(kCameraAnimated))))
            ))) {
                ((kCameraAnimated)(temporaryCamera.gameObject.GetComponent(typeof(kCameraAnimated))))
                .looksAtTargetInPlayMode = false;
            }
            if (((bool)(
                        ((kCameraFixed)(temporaryCamera.gameObject.GetComponent(typeof(kCameraFixed))))
            ))) {
                ((kCameraFixed)(temporaryCamera.gameObject.GetComponent(typeof(kCameraFixed))))
                .looksAtTargetInPlayMode = false;
            }
            temporaryCamera.looksAtTargetInEditorMode = false;
            temporaryCamera.name = (
                        kConstants.FADER_CAMERA_OBJ + " #" + index + " (" + sourceCamera.name + ")"
            );
            // Snapshot taken before the clone is reparented and posed, so the first comparison in
            // UpdateTemporaryCamera runs against these values.
            UpdateTemporaryCameraOriginals();
            temporaryCamera.transform.parent = k.temporary.GetObject().transform;
            temporaryCamera.transform.position = sourceCamera.transform.position;
            temporaryCamera.transform.rotation = sourceCamera.transform.rotation;
            temporaryCamera.freezed = true;
            temporaryCamera.enabled = true;
            temporaryCamera.GetComponent<Camera>().enabled = true;
            temporaryCamera.SetFading(true);
            temporaryCamera.SetClearAlpha(true);
            RenderTexture renderTexture = (
                        new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.Default)
            );
            // QualitySettings.antiAliasing is 0 when anti-aliasing is off, but RenderTexture needs
            // at least 1.
            renderTexture.antiAliasing = Mathf.Max(1, QualitySettings.antiAliasing);
            if (((bool)(renderTexture))) {
                temporaryCamera.GetComponent<Camera>().targetTexture = renderTexture;
                return renderTexture;
            }
            return null;
        }

        /// <summary>
        /// In Undefined mode the camera counts as still only when position, rotation, field of
        /// view, orthographic size, culling mask, shadow distance and both anaglyph values all
        /// equal the snapshot. Near and far clip planes are not compared. This mode needs a
        /// temporary camera to exist.
        /// </summary>
        public virtual bool IsTemporaryCameraStill()
        {
            bool result = default(bool);
            CameraFaderRenderMode currentMode = renderMode;
            if ((currentMode == CameraFaderRenderMode.Undefined)) {
                if ((temporaryCamera.transform.position != temporaryCameraOriginals.cameraTransform.position)) {
                    result = false;
                } else {
                    if ((temporaryCamera.transform.rotation != temporaryCameraOriginals.cameraTransform.rotation)) {
                        result = false;
                    } else {
                        if ((temporaryCamera.GetComponent<Camera>().fieldOfView != temporaryCameraOriginals.fieldOfView)) {
                            result = false;
                        } else {
                            if ((temporaryCamera.GetComponent<Camera>().orthographicSize != temporaryCameraOriginals.orthographicSize)) {
                                result = false;
                            } else {
                                if ((temporaryCamera.GetComponent<Camera>().cullingMask != temporaryCameraOriginals.cullingMask)) {
                                    result = false;
                                } else {
                                    if ((temporaryCamera.shadowDistance != temporaryCameraOriginals.shadowDistance)) {
                                        result = false;
                                    } else {
                                        if ((temporaryCamera.anaglyphSettings.eyeDistance != temporaryCameraOriginals.eyeDistance)) {
                                            result = false;
                                        } else {
                                            if ((temporaryCamera.anaglyphSettings.focalPointDistance != temporaryCameraOriginals.focalPointDistance)) {
                                                result = false;
                                            } else {
                                                result = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            } else {
                if ((currentMode == CameraFaderRenderMode.Active)) {
                    result = false;
                } else {
                    if ((currentMode == CameraFaderRenderMode.Passive)) {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The target transform is recorded only when the camera has a target.
        /// </summary>
        public virtual void UpdateTemporaryCameraOriginals()
        {
            temporaryCameraOriginals.SetCameraTransform(temporaryCamera.transform);
            if (((bool)(temporaryCamera.target))) {
                temporaryCameraOriginals.SetTargetTransform(temporaryCamera.target.transform);
            }
            temporaryCameraOriginals.fieldOfView = (
                        temporaryCamera.GetComponent<Camera>().fieldOfView
            );
            temporaryCameraOriginals.orthographicSize = (
                        temporaryCamera.GetComponent<Camera>().orthographicSize
            );
            temporaryCameraOriginals.cullingMask = (
                        temporaryCamera.GetComponent<Camera>().cullingMask
            );
            temporaryCameraOriginals.shadowDistance = (
                        temporaryCamera.shadowDistance
            );
            temporaryCameraOriginals.eyeDistance = (
                        temporaryCamera.anaglyphSettings.eyeDistance
            );
            temporaryCameraOriginals.focalPointDistance = (
                        temporaryCamera.anaglyphSettings.focalPointDistance
            );
        }
        /// <summary>
        /// Copies pose and lens settings from the followed camera, then throttles rendering. If
        /// nothing changed since the last snapshot and the manager asks for the FPS tweak, the
        /// camera is turned off after this frame renders, so the texture keeps its last image. A
        /// disabled camera that has changed is turned back on. The snapshot is then refreshed, so
        /// the next run compares against this one.
        /// </summary>
        public virtual IEnumerator UpdateTemporaryCamera() {
            kCameraControl followedCamera = null;
            if (followSourceCamera) {
                followedCamera = sourceCamera;
            } else {
                if (followTargetCamera) {
                    followedCamera = targetCamera;
                }
            }
            if (((bool)(temporaryCamera)) && ((bool)(followedCamera))) {
                temporaryCamera.transform.position = followedCamera.transform.position;
                temporaryCamera.transform.rotation = followedCamera.transform.rotation;
                temporaryCamera.GetComponent<Camera>().fieldOfView = followedCamera.GetComponent<Camera>().fieldOfView;
                temporaryCamera.GetComponent<Camera>().orthographicSize = followedCamera.GetComponent<Camera>().orthographicSize;
                temporaryCamera.GetComponent<Camera>().nearClipPlane = followedCamera.GetComponent<Camera>().nearClipPlane;
                temporaryCamera.GetComponent<Camera>().farClipPlane = followedCamera.GetComponent<Camera>().farClipPlane;
                if (((temporaryCamera.enabled && IsTemporaryCameraStill()) && k.cameraManager.IsFPSTweakNeeded())) {
                    yield return new WaitForEndOfFrame();
                    temporaryCamera.enabled = false;
                    temporaryCamera.GetComponent<Camera>().enabled = false;
                } else {
                    if ((!temporaryCamera.enabled && !IsTemporaryCameraStill())) {
                        temporaryCamera.enabled = true;
                        temporaryCamera.GetComponent<Camera>().enabled = true;
                    }
                }
                UpdateTemporaryCameraOriginals();
            }
        }

        public virtual kCameraControl GetTemporaryCamera()
        {
            return temporaryCamera;
        }

        /// <summary>
        /// Covers the whole screen from the viewport centre: at 1920x1080 the inset becomes (-960,
        /// -540, 1920, 1080) at position (0.5, 0.5). Local z becomes CAMERA_FADER_DEPTH plus
        /// zOffset.
        /// </summary>
        public virtual void AlignToScreen(
                    float zOffset
        )
        {
            if (((bool)(GetComponent<GUITexture>()))) {
                tempPixelInset = GetComponent<GUITexture>().pixelInset;
                tempPixelInset.x = (-Screen.width / 2f);
                tempPixelInset.y = (-Screen.height / 2f);
                tempPixelInset.width = Screen.width;
                tempPixelInset.height = Screen.height;
                GetComponent<GUITexture>().pixelInset = tempPixelInset;
                tempPos = GetComponent<GUITexture>().transform.position;
                tempPos.x = 0.5f;
                tempPos.y = 0.5f;
                GetComponent<GUITexture>().transform.position = tempPos;
                tempPos = GetComponent<GUITexture>().transform.localPosition;
                tempPos.z = (kConstants.CAMERA_FADER_DEPTH + zOffset);
                GetComponent<GUITexture>().transform.localPosition = tempPos;
            }
        }

        public virtual void AlignToScreen()
        {
            AlignToScreen(0);
        }

        /// <summary>
        /// Recovers the current offset from z minus the base depth, so a resize re-reads the screen
        /// size and keeps the offset: a z of depth + 2 gives an offset of 2 again.
        /// </summary>
        public virtual void OnScreenResize(
                    object[] @params
        )
        {
            AlignToScreen((GetComponent<GUITexture>().transform.localPosition.z - kConstants.CAMERA_FADER_DEPTH));
        }

        /// <summary>
        /// Same realignment as a resize, keeping the current z offset.
        /// </summary>
        public virtual void OnReady()
        {
            AlignToScreen((GetComponent<GUITexture>().transform.localPosition.z - kConstants.CAMERA_FADER_DEPTH));
        }
}
