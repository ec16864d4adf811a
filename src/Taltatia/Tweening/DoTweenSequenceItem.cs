/*
 * Holds the serialized settings for one step of a DOTween sequence and turns them into a Tween on
 * request. GenerateTween switches on the target kind (Transform, Rigidbody, Material, CanvasGroup
 * or Light, or None for an interval or callback). It hands off to a builder for the chosen
 * sub-type, then applies the shared options to the result: From, ease, relative mode, delay and
 * loops. The caller passes a DoTweenSequenceTarget that supplies the components, the original
 * placement used when relativeToStart is set, and the rotation handler that point-rotation path
 * tweens register with. Path items also need a waypoint array. A parallel set of label builders
 * turns the same settings into a readable sentence, exposed as SequenceItemName.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.Serialization;

namespace Taltatia.Tweening
{
    /// <summary>
    /// Each instance describes one step. When building, the only target-specific fields read are
    /// those of the current targetType and its sub-type; fields for other targets keep their values
    /// but have no effect.
    /// </summary>
    [Serializable]
    public class DoTweenSequenceItem
    {
        //Settings
        [SerializeField]
        float duration = 2.0f;

        /// <summary>
        /// Used only when customEase is false; otherwise GenerateTween applies easeCurve. The
        /// labels print this name, or the word Custom, on the same rule.
        /// </summary>
        [SerializeField]
        Ease easeType = Ease.Linear;

        /// <summary>
        /// Chooses the branch in both GenerateTween and GenerateItemLabel, and with it which
        /// sub-type selector is read: Transform reads transformTweenType, Rigidbody reads
        /// rigidbodyTweenType, and so on, with None reading noneTweenType.
        /// </summary>
        [SerializeField]
        TweenTarget targetType;

        /// <summary>
        /// GenerateTween never reads this. It is exposed through Join for callers, and every label
        /// except the None ones starts with "And " when it is set.
        /// </summary>
        [SerializeField]
        bool join;

        //Transform
        [SerializeField]
        TransformTweenType transformTweenType;

        /// <summary>
        /// Like the other sub-type selectors here, this is read only when targetType names its own
        /// target. A value left behind from another target choice changes nothing.
        /// </summary>
        [SerializeField]
        RigidbodyTweenType rigidbodyTweenType;

        [SerializeField]
        MaterialTweenType materialTweenType;

        /// <summary>
        /// CanvasGroupTweenType has only Fade, so this field offers a single choice.
        /// </summary>
        [SerializeField]
        CanvasGroupTweenType canvasGroupTweenType;

        [SerializeField]
        LightTweenType lightTweenType;

        /// <summary>
        /// With targetType None, this picks between a pure wait (Interval) and a zero-length
        /// callback step. IsInterval, IsCallback, the None labels and GetNoneTween all read it.
        /// </summary>
        [SerializeField]
        NoneTweenType noneTweenType;

        /// <summary>
        /// Passed to DOTween's SetRelative, which treats the end value as an offset from the value
        /// at start. GenerateTween drops it for move and rotate items built with relativeToStart,
        /// because those builders already add the offset themselves. The labels print "by" instead
        /// of "to" from this flag alone.
        /// </summary>
        [SerializeField]
        bool relative;

        /// <summary>
        /// From makes GenerateTween call From() on the tweener, so the tween plays from the
        /// configured value back to the value the target has at start.
        /// </summary>
        [SerializeField]
        TweenType tweenType;

        [SerializeField]
        bool customEase;

        /// <summary>
        /// Read only when customEase is set; the curve goes to DOTween's SetEase(AnimationCurve)
        /// overload instead of the easeType value.
        /// </summary>
        [SerializeField]
        AnimationCurve easeCurve;

        /// <summary>
        /// Gates SetLoops. When false, loopCycles and loopType are never applied, whatever they
        /// hold.
        /// </summary>
        [SerializeField]
        bool isLooping;

        [SerializeField]
        int loopCycles;

        /// <summary>
        /// Restart jumps back to the start at each cycle; Yoyo and Incremental are DOTween's other
        /// choices. Read only together with isLooping.
        /// </summary>
        [SerializeField]
        LoopType loopType = LoopType.Restart;

        /// <summary>
        /// Applied with SetDelay. GenerateItemLabel adds a "(Delayed by ...)" suffix when this is
        /// above zero, for every target except None.
        /// </summary>
        [SerializeField]
        float delay;

        //Transform Move
        [Space(10)]
        [SerializeField]
        AxisType transformMoveAxisType;

        /// <summary>
        /// End position used only when transformMoveAxisType is All. With relativeToStart it
        /// becomes an offset added to the original position; the single-axis cases use
        /// transformMoveToValue instead.
        /// </summary>
        [SerializeField]
        Vector3 transformMoveToVector = Vector3.zero;

        /// <summary>
        /// The one coordinate used when transformMoveAxisType is X, Y or Z. Example: axis Y, world
        /// space, relativeToStart set, original y = 3 and this value 2 gives DOMoveY to y = 5.
        /// </summary>
        [SerializeField]
        float transformMoveToValue = 0.0f;

        /// <summary>
        /// Passed only on the X, Y and Z branches; the All branch calls DOMove and DOLocalMove
        /// without a snapping argument.
        /// </summary>
        [SerializeField]
        bool transformMoveSnapping;

        /// <summary>
        /// Picks the DOLocalMove calls against LocalPosition or the DOMove calls against world
        /// Position. This applies both to the end value and to the original position added under
        /// relativeToStart.
        /// </summary>
        [SerializeField]
        bool transformLocalMove;

        //Transform Rotate
        [Space(10)]
        [SerializeField]
        Vector3 transformRotateToVector = Vector3.zero;

        /// <summary>
        /// Used only when relativeToStart is false. The relative branches build a quaternion target
        /// for DORotateQuaternion or DOLocalRotateQuaternion, which take no RotateMode.
        /// </summary>
        [SerializeField]
        RotateMode transformRotateMode = RotateMode.Fast;

        /// <summary>
        /// Picks local or world rotation, including which stored original rotation serves as the
        /// relativeToStart base.
        /// </summary>
        [SerializeField]
        bool transformLocalRotate;

        //Transform Look At
        [Space(10)]
        [SerializeField]
        Vector3 transformLookAtVector = Vector3.zero;

        /// <summary>
        /// Axis locked while turning toward transformLookAtVector; None leaves every axis free and
        /// drops the "with fixed ... axis" wording from the label.
        /// </summary>
        [SerializeField]
        AxisConstraint transformLookAtAxisConstraint = AxisConstraint.None;

        //Transform Scale
        [Space(10)]
        [SerializeField]
        AxisType transformScaleAxisType;

        /// <summary>
        /// Target scale for the All case. Scale has no relativeToStart branch, so only the relative
        /// flag can turn this into an offset.
        /// </summary>
        [SerializeField]
        Vector3 transformScaleToVector = Vector3.zero;

        /// <summary>
        /// Target scale on the single axis chosen by transformScaleAxisType.
        /// </summary>
        [SerializeField]
        float transformScaleToValue = 0.0f;

        //Transform Punch
        [Space(10)]
        [SerializeField]
        PunchShakeType transformPunchType;

        /// <summary>
        /// Direction and strength of the punch, read as a position, an Euler rotation or a scale
        /// offset depending on transformPunchType.
        /// </summary>
        [SerializeField]
        Vector3 transformPunchToVector = Vector3.zero;

        /// <summary>
        /// Number of vibrations DOTween gives the punch; 10 by default.
        /// </summary>
        [SerializeField]
        int transformPunchVibrato = 10;

        /// <summary>
        /// DOTween reads this as how far, from 0 to 1, the punch swings back past the start when
        /// bouncing; 1 by default.
        /// </summary>
        [SerializeField]
        float transformPunchElasticity = 1.0f;

        //Transform Shake
        [Space(10)]
        [SerializeField]
        PunchShakeType transformShakeType;

        /// <summary>
        /// Zero by default, which gives a shake of no size until a value is set.
        /// </summary>
        [SerializeField]
        float transformShakeStrength;

        [SerializeField]
        int transformShakeVibrato = 10;

        /// <summary>
        /// DOTween's shake randomness, in degrees from 0 to 180; 90 by default.
        /// </summary>
        [SerializeField]
        float transformShakeRandomness = 90;

        /// <summary>
        /// When true the shake fades out toward the end, and the label then reads "Shake(Fade Out)
        /// Transform".
        /// </summary>
        [SerializeField]
        bool transformShakeFadeOut = true;

        //Transform Path
        [Space(10)]
        [SerializeField]
        bool transformUseDurationAsSpeed;

        /// <summary>
        /// When set and a non-empty path is passed, GetTransformPathTween moves the object to the
        /// first waypoint while the tween is being built, not when it starts to play.
        /// </summary>
        [SerializeField]
        bool transformMoveTargetAtStartingPoint = false;

        /// <summary>
        /// DOTween path type, such as Linear or CatmullRom; the label prints its name.
        /// </summary>
        [SerializeField]
        PathType transformPathType;

        /// <summary>
        /// Orientation mode for the path. It is replaced by PathMode.Ignore when
        /// transformPathUsePointRotation is set, so DOTween does not rotate the target itself.
        /// </summary>
        [SerializeField]
        PathMode transformPathMode = PathMode.Full3D;

        /// <summary>
        /// Detail of curved path segments; DOTween does not need it for linear paths. 10 by
        /// default.
        /// </summary>
        [SerializeField]
        int transformPathResolution = 10;

        /// <summary>
        /// When false, the path gets white with zero alpha, so its editor gizmo is not visible and
        /// transformPathGizmoColor is not read.
        /// </summary>
        [SerializeField]
        bool transformPathUseGizmoColor;

        [SerializeField]
        Color transformPathGizmoColor = Color.white;

        /// <summary>
        /// Passed to SetOptions to join the last waypoint back to the first; the label says "close"
        /// or "open" from it.
        /// </summary>
        [SerializeField]
        bool transformPathClosePath;

        /// <summary>
        /// Axes on which movement is locked while following the path, passed through SetOptions
        /// with transformPathLockRotation.
        /// </summary>
        [SerializeField]
        AxisConstraint transformPathLockPosition;

        [SerializeField]
        AxisConstraint transformPathLockRotation;

        /// <summary>
        /// Applied through SetLookAt only when transformPathUsePointRotation is false.
        /// </summary>
        [SerializeField]
        bool transformPathUseLookAhead;

        /// <summary>
        /// Hands rotation over to targetObject.RotationHandler through update and waypoint
        /// callbacks, and switches the path mode to Ignore.
        /// </summary>
        [SerializeField]
        bool transformPathUsePointRotation;

        /// <summary>
        /// Look-ahead distance along the path, as a share of it, given to SetLookAt.
        /// </summary>
        [SerializeField]
        float transformPathLookAheadPercentage;

        /// <summary>
        /// Up direction passed to SetLookAt; Vector3.up by default.
        /// </summary>
        [SerializeField]
        Vector3 transformPathLookAheadUpVector = Vector3.up;

        /// <summary>
        /// Picks DOLocalPath over DOPath, so DOTween reads the waypoints in local space instead of
        /// world space.
        /// </summary>
        [SerializeField]
        bool transformLocalPath;

        //Rigidbody
        //Rigidbody Move
        [Space(10)]
        [SerializeField]
        AxisType rigidbodyMoveAxisType;

        /// <summary>
        /// Rigidbody counterpart of the Transform move vector. There is no local variant, so the
        /// relativeToStart base is always the original world position.
        /// </summary>
        [SerializeField]
        Vector3 rigidbodyMoveToVector = Vector3.zero;

        [SerializeField]
        float rigidbodyMoveToValue = 0.0f;

        /// <summary>
        /// Unlike the Transform move, every axis case, All included, passes this to DOTween.
        /// </summary>
        [SerializeField]
        bool rigidbodyMoveSnapping;

        //Rigidbody Rotate
        [Space(10)]
        [SerializeField]
        Vector3 rigidbodyRotateToVector = Vector3.zero;

        /// <summary>
        /// Used only when relativeToStart is false; the relative branch always uses
        /// RotateMode.Fast.
        /// </summary>
        [SerializeField]
        RotateMode rigidbodyRotateMode = RotateMode.Fast;

        //Rigidbody Look At
        [Space(10)]
        [SerializeField]
        Vector3 rigidbodyLookAtVector = Vector3.zero;

        /// <summary>
        /// Axis locked while the Rigidbody turns toward rigidbodyLookAtVector.
        /// </summary>
        [SerializeField]
        AxisConstraint rigidbodyLookAtAxisConstraint = AxisConstraint.None;

        //Rigidbody Path
        [Space(10)]
        [SerializeField]
        bool rigidbodyUseDurationAsSpeed;

        /// <summary>
        /// When the tween is built, the first waypoint is written through targetObject.transform
        /// rather than through the Rigidbody.
        /// </summary>
        [SerializeField]
        bool rigidbodyMoveTargetAtStartingPoint = false;

        [SerializeField]
        PathType rigidbodyPathType;

        /// <summary>
        /// Replaced by PathMode.Ignore when rigidbodyPathUsePointRotation is set, as on the
        /// Transform side.
        /// </summary>
        [SerializeField]
        PathMode rigidbodyPathMode = PathMode.Full3D;

        [SerializeField]
        int rigidbodyPathResolution = 10;

        /// <summary>
        /// When false, the path gizmo is drawn with zero alpha and rigidbodyPathGizmoColor is
        /// ignored.
        /// </summary>
        [SerializeField]
        bool rigidbodyPathUseGizmoColor;

        [SerializeField]
        Color rigidbodyPathGizmoColor = Color.white;

        [SerializeField]
        bool rigidbodyPathClosePath;

        [SerializeField]
        AxisConstraint rigidbodyPathLockPosition;

        [SerializeField]
        AxisConstraint rigidbodyPathLockRotation;

        /// <summary>
        /// Look-ahead applies only when rigidbodyPathUsePointRotation is false.
        /// </summary>
        [SerializeField]
        bool rigidbodyPathUseLookAhead;

        /// <summary>
        /// Sends rotation to the RotationHandler's Rigidbody update callback instead of letting
        /// DOTween orient the body.
        /// </summary>
        [SerializeField]
        bool rigidbodyPathUsePointRotation;

        [SerializeField]
        float rigidbodyPathLookAheadPercentage;

        [SerializeField]
        Vector3 rigidbodyPathLookAheadUpVector = Vector3.up;

        /// <summary>
        /// Picks the Rigidbody DOLocalPath over DOPath.
        /// </summary>
        [SerializeField]
        bool rigidbodyLocalPath;

        //Material
        //Material Color
        [Space(10)]
        [SerializeField]
        string materialColorProperty = "_";

        /// <summary>
        /// ColorUsage(true) lets the inspector edit alpha as well; the whole colour, alpha
        /// included, becomes the tween's end value.
        /// </summary>
        [SerializeField]
        [ColorUsage(true)]
        Color materialColorToValue = Color.white;

        /// <summary>
        /// When false, DOColor targets the material's main colour and the tween ignores
        /// materialColorProperty, though the label still prints that name.
        /// </summary>
        [SerializeField]
        bool materialColorCustomProperty;

        //Material Fade
        [Space(10)]
        [SerializeField]
        string materialFadeProperty = "_";

        /// <summary>
        /// End alpha for the fade, tweened on either the main colour or the named property.
        /// </summary>
        [SerializeField]
        float materialFadeToValue;

        /// <summary>
        /// When false, DOFade works on the material's main colour and materialFadeProperty is read
        /// only by the label.
        /// </summary>
        [SerializeField]
        bool materialFadeCustomProperty;

        //Material Float
        [Space(10)]
        [SerializeField]
        string materialPropertyToFloat = "_";

        /// <summary>
        /// End value for the float property named by materialPropertyToFloat. That name is always
        /// used, since the float tween has no default property.
        /// </summary>
        [SerializeField]
        float materialFloatToValue = 0.0f;

        //Canvas Group
        [Space(10)]
        [SerializeField]
        float canvasGroupFadeToValue = 1.0f;

        //Light
        //Light Color
        [Space(10)]
        [SerializeField]
        [ColorUsage(true)]
        Color lightColorToValue = Color.white;

        //Light Intensity
        [Space(10)]
        [SerializeField]
        float lightIntensityToValue;

        //Light Shadow Strength
        [Space(10)]
        [SerializeField]
        float lightShadowStrengthToValue;

        //None
        [Space(10)]
        [SerializeField]
        string noneCallbackName;


        public bool Join => join;
        /// <summary>
        /// Both checks require targetType None, so a noneTweenType value left over from an earlier
        /// choice does not count while another target is selected.
        /// </summary>
        public bool IsInterval =>
            targetType == TweenTarget.None && noneTweenType == NoneTweenType.Interval;

        public bool IsCallback =>
            targetType == TweenTarget.None && noneTweenType == NoneTweenType.Callback;

        /// <summary>
        /// Returns noneCallbackName as stored; the callback label quotes it.
        /// </summary>
        public string CallbackName => noneCallbackName;
        /// <summary>
        /// Raw duration value. For a speed-based path it acts as units per second rather than
        /// seconds, and for a callback item nothing reads it while building.
        /// </summary>
        public float Duration => duration;

        /// <summary>
        /// Rebuilt on every read, so it always reflects the current field values.
        /// </summary>
        public string SequenceItemName => GenerateItemLabel();

        public bool IsTransformPathTween =>
            targetType == TweenTarget.Transform && transformTweenType == TransformTweenType.Path;

        public bool IsRigidbodyPathTween =>
            targetType == TweenTarget.Rigidbody && rigidbodyTweenType == RigidbodyTweenType.Path;

        /// <summary>
        /// True for either kind of path item; these items need a waypoint array passed to
        /// GenerateTween.
        /// </summary>
        public bool IsPathTween => IsTransformPathTween || IsRigidbodyPathTween;

        /// <summary>
        /// Same condition as IsTransformPathTween.
        /// </summary>
        bool HideTweenTypeSetting => targetType == TweenTarget.Transform && transformTweenType == TransformTweenType.Path;


        /// <summary>
        /// True only for callback items, whose Sequence is built without reading duration.
        /// </summary>
        bool HideDuration => targetType == TweenTarget.None
                             && noneTweenType == NoneTweenType.Callback;

        /// <summary>
        /// Works in two stages: the target switch creates and configures the specific DOTween call,
        /// then the shared options are set on whatever came back. relativeToStart and path reach
        /// only the Transform and Rigidbody builders; the other targets ignore them.
        /// </summary>
        public Tween GenerateTween(DoTweenSequenceTarget targetObject, bool relativeToStart = false,
            Vector3[] path = null)
        {
            Tween generatedTween = null;
            switch (targetType)
            {
                case TweenTarget.Transform:
                    generatedTween = GetTransformTween(targetObject, relativeToStart, path);
                    break;
                case TweenTarget.Rigidbody:
                    generatedTween = GetRigidbodyTween(targetObject, relativeToStart, path);
                    break;
                case TweenTarget.Material:
                    generatedTween = GetMaterialTween(targetObject);
                    break;
                case TweenTarget.CanvasGroup:
                    generatedTween = GetCanvasGroupTween(targetObject);
                    break;
                case TweenTarget.Light:
                    generatedTween = GetLightTween(targetObject);
                    break;
                case TweenTarget.None:
                    generatedTween = GetNoneTween(targetObject);
                    break;
            }

            // Only a Tweener supports From(), so an interval or callback item, which builds a
            // Sequence, ignores it.
            if (tweenType == TweenType.From && generatedTween is Tweener tweener)
            {
                tweener.From();
            }

            if (customEase)
            {
                generatedTween.SetEase(easeCurve);
            }
            else
            {
                generatedTween.SetEase(easeType);
            }

            // relativeToStart already offsets move and rotate targets from the original placement,
            // so relative mode is not added to them on top of it.
            bool offsetFromStart = relativeToStart && (targetType == TweenTarget.Transform
                ? transformTweenType == TransformTweenType.Move || transformTweenType == TransformTweenType.Rotate
                : targetType == TweenTarget.Rigidbody && (rigidbodyTweenType == RigidbodyTweenType.Move || rigidbodyTweenType == RigidbodyTweenType.Rotate));
            // Worked case: relative true, relativeToStart true and Transform Move give
            // SetRelative(false), because the end point already includes the original position.
            // With the same flags, a Transform Scale gives SetRelative(true).
            generatedTween.SetRelative(relative && !offsetFromStart);
            generatedTween.SetDelay(delay);

            // loopCycles goes straight to DOTween, where -1 means infinite loops. Inside a parent
            // sequence DOTween plays such a step once.
            if (isLooping)
            {
                generatedTween.SetLoops(loopCycles, loopType);
            }

            return generatedTween;
        }

        /// <summary>
        /// Dispatches on transformTweenType. Only Move and Rotate use relativeToStart, and only
        /// Path uses the waypoint array.
        /// </summary>
        Tween GetTransformTween(DoTweenSequenceTarget targetObject, bool relativeToStart = false,
            Vector3[] path = null)
        {
            Tween tween = null;
            switch (transformTweenType)
            {
                case TransformTweenType.Move:
                    tween = GetTransformMoveTween(targetObject, relativeToStart);
                    break;
                case TransformTweenType.Rotate:
                    tween = GetTransformRotateTween(targetObject, relativeToStart);
                    break;
                case TransformTweenType.LookAt:
                    tween = GetTransformLookAtTween(targetObject);
                    break;
                case TransformTweenType.Scale:
                    tween = GetTransformScaleTween(targetObject);
                    break;
                case TransformTweenType.Punch:
                    tween = GetTransformPunchTween(targetObject);
                    break;
                case TransformTweenType.Shake:
                    tween = GetTransformShakeTween(targetObject);
                    break;
                case TransformTweenType.Path:
                    tween = GetTransformPathTween(targetObject, path);
                    break;
            }

            return tween;
        }

        /// <summary>
        /// Eight branches. The axis choice picks between the vector field and the single value,
        /// transformLocalMove picks local or world space, and relativeToStart adds the stored
        /// original position. Example: axis All, world space, original position (1, 0, 0),
        /// transformMoveToVector (0, 2, 0) and relativeToStart give DOMove to (1, 2, 0).
        /// </summary>
        Tween GetTransformMoveTween(DoTweenSequenceTarget targetObject, bool relativeToStart)
        {
            Tween generatedTween = null;
            switch (transformMoveAxisType)
            {
                case AxisType.All:
                    if (transformLocalMove)
                    {
                        generatedTween = relativeToStart
                            ? targetObject.Transform.DOLocalMove(
                                targetObject.OriginalTransform.LocalPosition + transformMoveToVector, duration)
                            : targetObject.Transform.DOLocalMove(transformMoveToVector, duration);
                    }
                    else
                    {
                        generatedTween = relativeToStart
                            ? targetObject.Transform.DOMove(
                                targetObject.OriginalTransform.Position + transformMoveToVector, duration)
                            : targetObject.Transform.DOMove(transformMoveToVector, duration);
                    }

                    break;
                case AxisType.X:
                    if (transformLocalMove)
                    {
                        generatedTween = relativeToStart
                            ? targetObject.Transform.DOLocalMoveX(
                                targetObject.OriginalTransform.LocalPosition.x + transformMoveToValue, duration,
                                transformMoveSnapping)
                            : targetObject.Transform.DOLocalMoveX(transformMoveToValue, duration, transformMoveSnapping);
                    }
                    else
                    {
                        generatedTween = relativeToStart
                            ? targetObject.Transform.DOMoveX(
                                targetObject.OriginalTransform.Position.x + transformMoveToValue, duration,
                                transformMoveSnapping)
                            : targetObject.Transform.DOMoveX(transformMoveToValue, duration, transformMoveSnapping);
                    }

                    break;
                case AxisType.Y:
                    if (transformLocalMove)
                    {
                        generatedTween = relativeToStart
                            ? targetObject.Transform.DOLocalMoveY(
                                targetObject.OriginalTransform.LocalPosition.y + transformMoveToValue, duration,
                                transformMoveSnapping)
                            : targetObject.Transform.DOLocalMoveY(transformMoveToValue, duration, transformMoveSnapping);
                    }
                    else
                    {
                        generatedTween = relativeToStart
                            ? targetObject.Transform.DOMoveY(
                                targetObject.OriginalTransform.Position.y + transformMoveToValue, duration,
                                transformMoveSnapping)
                            : targetObject.Transform.DOMoveY(transformMoveToValue, duration, transformMoveSnapping);
                    }

                    break;
                case AxisType.Z:
                    if (transformLocalMove)
                    {
                        generatedTween = relativeToStart
                            ? targetObject.Transform.DOLocalMoveZ(
                                targetObject.OriginalTransform.LocalPosition.z + transformMoveToValue, duration,
                                transformMoveSnapping)
                            : targetObject.Transform.DOLocalMoveZ(transformMoveToValue, duration, transformMoveSnapping);
                    }
                    else
                    {
                        generatedTween = relativeToStart
                            ? targetObject.Transform.DOMoveZ(
                                targetObject.OriginalTransform.Position.z + transformMoveToValue, duration,
                                transformMoveSnapping)
                            : targetObject.Transform.DOMoveZ(transformMoveToValue, duration, transformMoveSnapping);
                    }

                    break;
            }

            return generatedTween;
        }

        /// <summary>
        /// With relativeToStart, the target is the original rotation multiplied by
        /// Quaternion.Euler(offset), which applies the offset about the object's own axes, and the
        /// tween takes the quaternion path. Example: original 90 degrees about Y and offset (0, 45,
        /// 0) end at 135 degrees about Y. Without relativeToStart, the Euler target goes to
        /// DORotate or DOLocalRotate with transformRotateMode.
        /// </summary>
        Tween GetTransformRotateTween(DoTweenSequenceTarget targetObject, bool relativeToStart)
        {
            Tween generatedTween = null;

            if (transformLocalRotate)
            {
                if (relativeToStart)
                {
                    generatedTween = targetObject.Transform.DOLocalRotateQuaternion(
                        targetObject.OriginalTransform.LocalRotation * Quaternion.Euler(transformRotateToVector),
                        duration);
                }
                else
                {
                    generatedTween =
                        targetObject.Transform.DOLocalRotate(transformRotateToVector, duration, transformRotateMode);
                }
            }
            else
            {
                if (relativeToStart)
                {
                    generatedTween = targetObject.Transform.DORotateQuaternion(
                        targetObject.OriginalTransform.Rotation * Quaternion.Euler(transformRotateToVector), duration);
                }
                else
                {
                    generatedTween =
                        targetObject.Transform.DORotate(transformRotateToVector, duration, transformRotateMode);
                }
            }


            return generatedTween;
        }

        /// <summary>
        /// Turns the Transform to face the fixed point transformLookAtVector; relativeToStart has
        /// no effect on this kind.
        /// </summary>
        Tween GetTransformLookAtTween(DoTweenSequenceTarget targetObject)
        {
            return targetObject.Transform.DOLookAt(transformLookAtVector, duration, transformLookAtAxisConstraint);
        }

        /// <summary>
        /// Uses DOScale with the vector for All, or a single-axis DOScaleX, DOScaleY or DOScaleZ
        /// with transformScaleToValue.
        /// </summary>
        Tween GetTransformScaleTween(DoTweenSequenceTarget targetObject)
        {
            Tween generatedTween = null;
            switch (transformScaleAxisType)
            {
                case AxisType.All:
                    generatedTween = targetObject.Transform.DOScale(transformScaleToVector, duration);
                    break;
                case AxisType.X:
                    generatedTween = targetObject.Transform.DOScaleX(transformScaleToValue, duration);
                    break;
                case AxisType.Y:
                    generatedTween = targetObject.Transform.DOScaleY(transformScaleToValue, duration);
                    break;
                case AxisType.Z:
                    generatedTween = targetObject.Transform.DOScaleZ(transformScaleToValue, duration);
                    break;
            }

            return generatedTween;
        }

        /// <summary>
        /// Punch tweens oscillate around the current value and settle back on it, so the end state
        /// matches the start. transformPunchType chooses which property is punched.
        /// </summary>
        Tween GetTransformPunchTween(DoTweenSequenceTarget targetObject)
        {
            Tween generatedTween = null;
            switch (transformPunchType)
            {
                case PunchShakeType.Position:
                    generatedTween = targetObject.Transform.DOPunchPosition(transformPunchToVector, duration,
                        transformPunchVibrato, transformPunchElasticity);
                    break;
                case PunchShakeType.Rotation:
                    generatedTween = targetObject.Transform.DOPunchRotation(transformPunchToVector, duration,
                        transformPunchVibrato, transformPunchElasticity);
                    break;
                case PunchShakeType.Scale:
                    generatedTween = targetObject.Transform.DOPunchScale(transformPunchToVector, duration,
                        transformPunchVibrato, transformPunchElasticity);
                    break;
            }

            return generatedTween;
        }

        /// <summary>
        /// The shake strength is a single float applied to all axes. The position shake passes
        /// false for snapping.
        /// </summary>
        Tween GetTransformShakeTween(DoTweenSequenceTarget targetObject)
        {
            Tween generatedTween = null;

            switch (transformShakeType)
            {
                case PunchShakeType.Position:
                    // Only DOShakePosition takes a snapping argument in this slot; the rotation
                    // and scale overloads take fadeOut there.
                    generatedTween = targetObject.Transform.DOShakePosition(duration, transformShakeStrength,
                        transformShakeVibrato, transformShakeRandomness, false, transformShakeFadeOut);
                    break;
                case PunchShakeType.Rotation:
                    generatedTween = targetObject.Transform.DOShakeRotation(duration, transformShakeStrength,
                        transformShakeVibrato, transformShakeRandomness, transformShakeFadeOut);
                    break;
                case PunchShakeType.Scale:
                    generatedTween = targetObject.Transform.DOShakeScale(duration, transformShakeStrength,
                        transformShakeVibrato, transformShakeRandomness, transformShakeFadeOut);
                    break;
            }

            return generatedTween;
        }

        /// <summary>
        /// Builds a Transform path tween through the given waypoints. The DOPath result is kept as a
        /// TweenerCore&lt;Vector3, Path, PathOptions&gt; so that path-only options such as closing,
        /// axis locking and look-ahead can be set.
        /// </summary>
        Tween GetTransformPathTween(DoTweenSequenceTarget targetObject, Vector3[] path)
        {
            TweenerCore<Vector3, Path, PathOptions> generatedTween = null;

            // Collects the speed-based flag so that a single SetAs call can apply it after DOPath
            // or DOLocalPath returns.
            TweenParams tParms = new TweenParams();
            // Ignore keeps DOTween from orienting the target, leaving rotation to the
            // RotationHandler callbacks set up below.
            PathMode pathMode = transformPathUsePointRotation ? PathMode.Ignore : transformPathMode;

            // White with zero alpha hides the path gizmo when no custom colour is chosen.
            Color gizmoColor = transformPathUseGizmoColor
                ? transformPathGizmoColor
                : new Color(1f, 1f, 1f, 0f);

            if (transformUseDurationAsSpeed)
            {
                tParms.SetSpeedBased();
            }

            // Runs at build time and writes the first waypoint as a world position through
            // targetObject.transform, whether or not the path is local.
            if (transformMoveTargetAtStartingPoint && path != null && path.Length > 0)
            {
                targetObject.transform.position = path[0];
            }

            if (transformLocalPath)
            {
                generatedTween = targetObject.Transform
                    .DOLocalPath(path, duration, transformPathType, pathMode,
                        transformPathResolution, gizmoColor)
                    .SetAs(tParms);
            }
            else
            {
                generatedTween = targetObject.Transform
                    .DOPath(path, duration, transformPathType, pathMode,
                        transformPathResolution, gizmoColor)
                    .SetAs(tParms);
            }

            // Arguments are closePath, lockPosition and lockRotation, in DOTween's order.
            generatedTween.SetOptions(transformPathClosePath,
                transformPathLockPosition, transformPathLockRotation);

            // Look-ahead and point rotation exclude each other; when both flags are set, point
            // rotation wins and SetLookAt is not called.
            if (transformPathUseLookAhead && !transformPathUsePointRotation)
            {
                generatedTween.SetLookAt(transformPathLookAheadPercentage,
                    null, transformPathLookAheadUpVector);
            }
            else if (transformPathUsePointRotation)
            {
                // Order matters: the callbacks are attached first, ForceInit builds the path so
                // PathLength() reports its real length, and only then are the tweener and that
                // length stored on the RotationHandler.
                generatedTween.OnUpdate(targetObject.RotationHandler.OnTweenUpdateRotation);
                generatedTween.OnWaypointChange(targetObject.RotationHandler.OnTweenChangeWaypoint);
                generatedTween.ForceInit();
                targetObject.RotationHandler.CurrentPathTweener = generatedTween;
                targetObject.RotationHandler.CurrentPathLength = generatedTween.PathLength();
            }

            return generatedTween;
        }

        /// <summary>
        /// Same dispatch as the Transform case with fewer kinds: a Rigidbody has no Scale, Punch or
        /// Shake.
        /// </summary>
        Tween GetRigidbodyTween(DoTweenSequenceTarget targetObject, bool relativeToStart = false,
            Vector3[] path = null)
        {
            Tween generatedTween = null;

            switch (rigidbodyTweenType)
            {
                case RigidbodyTweenType.Move:
                    generatedTween = GetRigidbodyMoveTween(targetObject, relativeToStart);
                    break;
                case RigidbodyTweenType.Rotate:
                    generatedTween = GetRigidbodyRotateTween(targetObject, relativeToStart);
                    break;
                case RigidbodyTweenType.LookAt:
                    generatedTween = GetRigidbodyLookAtTween(targetObject);
                    break;
                case RigidbodyTweenType.Path:
                    generatedTween = GetRigidbodyPathTween(targetObject, path);
                    break;
            }

            return generatedTween;
        }

        /// <summary>
        /// Always works in world space. With relativeToStart the target is
        /// OriginalTransform.Position plus the offset. Example: axis X, original x = -1 and
        /// rigidbodyMoveToValue 4 give DOMoveX to 3.
        /// </summary>
        Tween GetRigidbodyMoveTween(DoTweenSequenceTarget targetObject, bool relativeToStart)
        {
            Tween generatedTween = null;
            switch (rigidbodyMoveAxisType)
            {
                case AxisType.All:

                    generatedTween = relativeToStart
                        ? targetObject.Rigidbody.DOMove(targetObject.OriginalTransform.Position + rigidbodyMoveToVector,
                            duration, rigidbodyMoveSnapping)
                        : targetObject.Rigidbody.DOMove(rigidbodyMoveToVector, duration, rigidbodyMoveSnapping);
                    break;
                case AxisType.X:
                    generatedTween = relativeToStart
                        ? targetObject.Rigidbody.DOMoveX(
                            targetObject.OriginalTransform.Position.x + rigidbodyMoveToValue, duration,
                            rigidbodyMoveSnapping)
                        : targetObject.Rigidbody.DOMoveX(rigidbodyMoveToValue, duration, rigidbodyMoveSnapping);
                    break;
                case AxisType.Y:
                    generatedTween = relativeToStart
                        ? targetObject.Rigidbody.DOMoveY(
                            targetObject.OriginalTransform.Position.y + rigidbodyMoveToValue, duration,
                            rigidbodyMoveSnapping)
                        : targetObject.Rigidbody.DOMoveY(rigidbodyMoveToValue, duration, rigidbodyMoveSnapping);
                    break;
                case AxisType.Z:
                    generatedTween = relativeToStart
                        ? targetObject.Rigidbody.DOMoveZ(
                            targetObject.OriginalTransform.Position.z + rigidbodyMoveToValue, duration,
                            rigidbodyMoveSnapping)
                        : targetObject.Rigidbody.DOMoveZ(rigidbodyMoveToValue, duration, rigidbodyMoveSnapping);
                    break;
            }

            return generatedTween;
        }

        /// <summary>
        /// The relative case adds Euler angles component by component rather than composing
        /// quaternions as the Transform rotate does, and always uses RotateMode.Fast. Example:
        /// original Euler angles (0, 90, 0) plus (0, 45, 0) target (0, 135, 0).
        /// </summary>
        Tween GetRigidbodyRotateTween(DoTweenSequenceTarget targetObject, bool relativeToStart)
        {
            return relativeToStart
                ? targetObject.Rigidbody.DORotate(
                    targetObject.OriginalTransform.Rotation.eulerAngles + rigidbodyRotateToVector,
                    duration, RotateMode.Fast)
                : targetObject.Rigidbody.DORotate(rigidbodyRotateToVector, duration, rigidbodyRotateMode);
        }

        /// <summary>
        /// Turns the Rigidbody toward the fixed point rigidbodyLookAtVector.
        /// </summary>
        Tween GetRigidbodyLookAtTween(DoTweenSequenceTarget targetObject)
        {
            return targetObject.Rigidbody.DOLookAt(rigidbodyLookAtVector, duration, rigidbodyLookAtAxisConstraint);
        }

        /// <summary>
        /// Mirrors GetTransformPathTween on the Rigidbody, with the same speed, gizmo, start-point
        /// and look-ahead rules. The difference is that point rotation hooks
        /// OnTweenUpdateRigidbodyRotation for updates.
        /// </summary>
        Tween GetRigidbodyPathTween(DoTweenSequenceTarget targetObject, Vector3[] path)
        {
            TweenerCore<Vector3, Path, PathOptions> generatedTween = null;
            TweenParams tParms = new TweenParams();
            PathMode pathMode = rigidbodyPathUsePointRotation ? PathMode.Ignore : rigidbodyPathMode;

            Color gizmoColor = rigidbodyPathUseGizmoColor ? rigidbodyPathGizmoColor : new Color(1f, 1f, 1f, 0f);

            if (rigidbodyUseDurationAsSpeed)
            {
                tParms.SetSpeedBased();
            }

            if (rigidbodyMoveTargetAtStartingPoint && path != null && path.Length > 0)
            {
                targetObject.transform.position = path[0];
            }

            if (rigidbodyLocalPath)
            {
                generatedTween = targetObject.Rigidbody
                    .DOLocalPath(path, duration, rigidbodyPathType, pathMode,
                        rigidbodyPathResolution, gizmoColor)
                    .SetAs(tParms);
            }
            else
            {
                generatedTween = targetObject.Rigidbody
                    .DOPath(path, duration, rigidbodyPathType, pathMode,
                        rigidbodyPathResolution, gizmoColor)
                    .SetAs(tParms);
            }


            generatedTween.SetOptions(rigidbodyPathClosePath,
                rigidbodyPathLockPosition, rigidbodyPathLockRotation);

            if (rigidbodyPathUseLookAhead && !rigidbodyPathUsePointRotation)
            {
                generatedTween.SetLookAt(rigidbodyPathLookAheadPercentage,
                    null, rigidbodyPathLookAheadUpVector);
            }
            else if (rigidbodyPathUsePointRotation)
            {
                // Same order as the Transform path: callbacks, then ForceInit, then the tweener
                // and its PathLength are stored on the handler.
                generatedTween.OnUpdate(targetObject.RotationHandler.OnTweenUpdateRigidbodyRotation);
                generatedTween.OnWaypointChange(targetObject.RotationHandler.OnTweenChangeWaypoint);
                generatedTween.ForceInit();
                targetObject.RotationHandler.CurrentPathTweener = generatedTween;
                targetObject.RotationHandler.CurrentPathLength = generatedTween.PathLength();
            }

            return generatedTween;
        }

        /// <summary>
        /// Dispatches on materialTweenType; every kind tweens targetObject.Material.
        /// </summary>
        Tween GetMaterialTween(DoTweenSequenceTarget targetObject)
        {
            Tween generatedTween = null;
            switch (materialTweenType)
            {
                case MaterialTweenType.Color:
                    generatedTween = GetMaterialColorTween(targetObject);
                    break;
                case MaterialTweenType.Fade:
                    generatedTween = GetMaterialFadeTween(targetObject);
                    break;
                case MaterialTweenType.Float:
                    generatedTween = GetMaterialFloatTween(targetObject);
                    break;
            }

            return generatedTween;
        }

        /// <summary>
        /// The custom branch tweens the shader colour property named by materialColorProperty; the
        /// other branch tweens the material's main colour.
        /// </summary>
        Tween GetMaterialColorTween(DoTweenSequenceTarget targetObject)
        {
            Tween generatedTween = null;

            if (materialColorCustomProperty)
            {
                generatedTween = targetObject.Material.DOColor(materialColorToValue, materialColorProperty, duration);
            }
            else
            {
                generatedTween = targetObject.Material.DOColor(materialColorToValue, duration);
            }

            return generatedTween;
        }

        /// <summary>
        /// Fades the alpha of the named property or of the main colour, on the same rule as the
        /// colour tween.
        /// </summary>
        Tween GetMaterialFadeTween(DoTweenSequenceTarget targetObject)
        {
            Tween generatedTween = null;

            if (materialFadeCustomProperty)
            {
                generatedTween = targetObject.Material.DOFade(materialFadeToValue, materialFadeProperty, duration);
            }
            else
            {
                generatedTween = targetObject.Material.DOFade(materialFadeToValue, duration);
            }

            return generatedTween;
        }

        /// <summary>
        /// Always addresses a named property, because DOFloat has no default property.
        /// </summary>
        Tween GetMaterialFloatTween(DoTweenSequenceTarget targetObject)
        {
            return targetObject.Material.DOFloat(materialFloatToValue, materialPropertyToFloat, duration);
        }

        /// <summary>
        /// Only Fade exists, so this switch has a single case.
        /// </summary>
        Tween GetCanvasGroupTween(DoTweenSequenceTarget targetObject)
        {
            Tween generatedTween = null;
            switch (canvasGroupTweenType)
            {
                case CanvasGroupTweenType.Fade:
                    generatedTween = GetCanvasGroupFadeTween(targetObject);
                    break;
            }

            return generatedTween;
        }

        /// <summary>
        /// Tweens the CanvasGroup alpha toward canvasGroupFadeToValue; its default of 1.0 is fully
        /// opaque.
        /// </summary>
        Tween GetCanvasGroupFadeTween(DoTweenSequenceTarget targetObject)
        {
            return targetObject.CanvasGroup.DOFade(canvasGroupFadeToValue, duration);
        }

        /// <summary>
        /// Dispatches on lightTweenType; each kind tweens one property of targetObject.Light.
        /// </summary>
        Tween GetLightTween(DoTweenSequenceTarget targetObject)
        {
            Tween generatedTween = null;
            switch (lightTweenType)
            {
                case LightTweenType.Color:
                    generatedTween = GetLightColorTween(targetObject);
                    break;
                case LightTweenType.Intensity:
                    generatedTween = GetLightIntensityTween(targetObject);
                    break;
                case LightTweenType.ShadowStrength:
                    generatedTween = GetLightShadowStrengthTween(targetObject);
                    break;
            }

            return generatedTween;
        }

        Tween GetLightColorTween(DoTweenSequenceTarget targetObject)
        {
            return targetObject.Light.DOColor(lightColorToValue, duration);
        }

        Tween GetLightIntensityTween(DoTweenSequenceTarget targetObject)
        {
            return targetObject.Light.DOIntensity(lightIntensityToValue, duration);
        }

        Tween GetLightShadowStrengthTween(DoTweenSequenceTarget targetObject)
        {
            // Shadow strength runs from 0 to 1 on a Unity Light.
            return targetObject.Light.DOShadowStrength(lightShadowStrengthToValue, duration);
        }

        /// <summary>
        /// Both kinds return a Sequence rather than a Tweener, and GenerateTween still sets ease,
        /// delay and loops on it.
        /// </summary>
        Tween GetNoneTween(DoTweenSequenceTarget targetObject)
        {
            Tween generatedTween = null;
            switch (noneTweenType)
            {
                case NoneTweenType.Interval:
                    generatedTween = GetIntervalTween();
                    break;
                case NoneTweenType.Callback:
                    generatedTween = GetCallbackTween(targetObject);
                    break;
            }

            return generatedTween;
        }

        /// <summary>
        /// A Sequence holding only an interval lasts duration seconds and changes nothing, which
        /// makes it a pure wait step.
        /// </summary>
        Tween GetIntervalTween()
        {
            Sequence tween = DOTween.Sequence();
            tween.AppendInterval(duration);

            return tween;
        }

        /// <summary>
        /// Wraps a single callback in its own Sequence so that it has the Tween shape GenerateTween
        /// expects. The step takes no time, and the text it logs is fixed.
        /// </summary>
        Tween GetCallbackTween(DoTweenSequenceTarget targetObject)
        {
            Sequence tween = DOTween.Sequence();
            tween.AppendCallback(() =>
            {
                Debug.Log("CALLBACK");
            } );

            return tween;
        }

        /// <summary>
        /// Builds the item's sentence from the same switches the tween uses, and adds the delay
        /// suffix after the sentence's closing period. Example: Transform Move on axis X to 5 over
        /// 2 seconds, Linear ease, delay 0.5, join off gives "Move Transform to X: 5 in 2 seconds
        /// with Linear Ease. (Delayed by 0.5 seconds)". Numbers use the current culture's
        /// formatting.
        /// </summary>
        string GenerateItemLabel()
        {
            string label = string.Empty;

            switch (targetType)
            {
                case TweenTarget.Transform:
                    label = GenerateTransformItemLabel();
                    break;
                case TweenTarget.Rigidbody:
                    label = GenerateRigidbodyItemLabel();
                    break;
                case TweenTarget.Material:
                    label = GenerateMaterialItemLabel();
                    break;
                case TweenTarget.CanvasGroup:
                    label = GenerateCanvasGroupItemLabel();
                    break;
                case TweenTarget.Light:
                    label = GenerateLightItemLabel();
                    break;
                case TweenTarget.None:
                    label = GenerateNoneItemLabel();
                    return label;
            }

            if (delay > 0)
            {
                label += $" (Delayed by {delay} seconds)";
            }

            return label;
        }

        /// <summary>
        /// Each case starts with "And " for joined items and names the ease as Custom or the
        /// easeType name. Path labels give duration as a speed when transformUseDurationAsSpeed is
        /// set. A transformTweenType with no case yields an empty string.
        /// </summary>
        string GenerateTransformItemLabel()
        {
            switch (transformTweenType)
            {
                case TransformTweenType.Move:
                    return $"{(join ? "And " : "")}" +
                           $"Move Transform{(transformLocalMove ? " local position" : "")} " +
                           $"{(relative ? "by" : "to")} " +
                           $"{(transformMoveAxisType == AxisType.All ? transformMoveToVector.ToString() : $"{transformMoveAxisType.ToString()}: {transformMoveToValue}")} " +
                           $"in {duration} seconds " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
                case TransformTweenType.Rotate:
                    return $"{(join ? "And " : "")}" +
                           $"Rotate Transform{(transformLocalRotate ? " local rotation" : "")} " +
                           $"{(relative ? "by" : "to")} " +
                           $"{transformRotateToVector.ToString()} " +
                           $"in {duration} seconds " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
                case TransformTweenType.LookAt:
                    return $"{(join ? "And " : "")}" +
                           $"Rotate Transform to Look At {transformLookAtVector.ToString()}" +
                           $"{(transformLookAtAxisConstraint == AxisConstraint.None ? "" : " with fixed " + transformLookAtAxisConstraint.ToString() + " axis.")} " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
                case TransformTweenType.Scale:
                    return $"{(join ? "And " : "")}" +
                           $"Scale {(relative ? "by" : "to")} " +
                           $"{(transformScaleAxisType == AxisType.All ? transformScaleToVector.ToString() : $"{transformScaleAxisType.ToString()}: {transformScaleToValue}")} " +
                           $"in {duration} seconds " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
                case TransformTweenType.Punch:
                    return $"{(join ? "And " : "")}" +
                           $"Punch Transform {transformPunchType.ToString()} " +
                           $"to {transformPunchToVector} " +
                           $"with Elasticity: {transformPunchElasticity}, Vibrato: {transformPunchVibrato} and {(customEase ? "Custom" : easeType.ToString())}" +
                           $" Ease.";
                case TransformTweenType.Shake:
                    return $"{(join ? "And " : "")}" +
                           $"Shake{(transformShakeFadeOut ? "(Fade Out)" : "")} Transform " +
                           $"{transformShakeType.ToString()} " +
                           $"with Strength {transformShakeStrength} " +
                           $"with Randomness: {transformShakeRandomness}, Vibrato: {transformShakeVibrato} and {(customEase ? "Custom" : easeType.ToString())}" +
                           $" Ease.";
                case TransformTweenType.Path:
                    return $"{(join ? "And " : "")}" +
                           $"Move Transform{(transformLocalPath ? " local position" : "")} " +
                           $"on a {(transformPathClosePath ? "close" : "open")} " +
                           $"{transformPathType} path " +
                           $"{(transformUseDurationAsSpeed ? $"at {duration} unit/second" : $"in {duration} seconds")} " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease, " +
                           $"{(transformPathUseLookAhead ? "with Look Ahead" : "without Look Ahead")}.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Follows the Transform wording. The Move and Rotate labels have no local-space part,
        /// since the Rigidbody moves are always in world space.
        /// </summary>
        string GenerateRigidbodyItemLabel()
        {
            switch (rigidbodyTweenType)
            {
                case RigidbodyTweenType.Move:
                    return $"{(join ? "And " : "")}" +
                           $"Move Rigidbody " +
                           $"{(relative ? "by" : "to")} " +
                           $"{(rigidbodyMoveAxisType == AxisType.All ? rigidbodyMoveToVector.ToString() : $"{rigidbodyMoveAxisType.ToString()}: {rigidbodyMoveToValue}")} " +
                           $"in {duration} seconds " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
                case RigidbodyTweenType.Rotate:
                    return $"{(join ? "And " : "")}" +
                           $"Rotate Rigidbody " +
                           $"{(relative ? "by" : "to")} " +
                           $"{rigidbodyRotateToVector.ToString()} " +
                           $"in {duration} seconds " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
                case RigidbodyTweenType.LookAt:
                    return $"{(join ? "And " : "")}" +
                           $"Rotate Rigidbody to Look At {rigidbodyLookAtVector.ToString()}" +
                           $"{(rigidbodyLookAtAxisConstraint == AxisConstraint.None ? "" : " with fixed " + rigidbodyLookAtAxisConstraint.ToString() + " axis.")} " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
                case RigidbodyTweenType.Path:
                    return $"{(join ? "And " : "")}" +
                           $"Move Rigidbody{(rigidbodyLocalPath ? " local position" : "")} " +
                           $"on a {(rigidbodyPathClosePath ? "close" : "open")} " +
                           $"{rigidbodyPathType} path " +
                           $"{(rigidbodyUseDurationAsSpeed ? $"at {duration} unit/second" : $"in {duration} seconds")} " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease, " +
                           $"{(rigidbodyPathUseLookAhead ? "with Look Ahead" : "without Look Ahead")}.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Each label prints the stored property name even when the tween uses the material's
        /// default property.
        /// </summary>
        string GenerateMaterialItemLabel()
        {
            switch (materialTweenType)
            {
                case MaterialTweenType.Color:
                    return $"{(join ? "And " : "")}" +
                           $"Change Color Property {materialColorProperty.ToString()} to {materialColorToValue} " +
                           $"in {duration} seconds " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
                case MaterialTweenType.Fade:
                    return $"{(join ? "And " : "")}" +
                           $"Change Alpha of Property {materialFadeProperty.ToString()} to {materialFadeToValue} " +
                           $"in {duration} seconds " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
                case MaterialTweenType.Float:
                    return $"{(join ? "And " : "")}" +
                           $"Change Float property {materialPropertyToFloat.ToString()} to {materialFloatToValue} " +
                           $"in {duration} seconds " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Single case, matching CanvasGroupTweenType, which has only Fade.
        /// </summary>
        string GenerateCanvasGroupItemLabel()
        {
            switch (canvasGroupTweenType)
            {
                case CanvasGroupTweenType.Fade:
                    return $"{(join ? "And " : "")}" +
                           $"Fade the Canvas Group to {canvasGroupFadeToValue} " +
                           $"in {duration} seconds " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
            }

            return string.Empty;
        }

        /// <summary>
        /// One sentence per light property, each ending with the duration and ease.
        /// </summary>
        string GenerateLightItemLabel()
        {
            switch (lightTweenType)
            {
                case LightTweenType.Color:
                    return $"{(join ? "And " : "")}" +
                           $"Change Light Color To {lightColorToValue} " +
                           $"in {duration} seconds " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
                case LightTweenType.Intensity:
                    return $"{(join ? "And " : "")}" +
                           $"Change Light Intensity To {lightIntensityToValue} " +
                           $"in {duration} seconds " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
                case LightTweenType.ShadowStrength:
                    return $"{(join ? "And " : "")}" +
                           $"Change Light Shadow Strength To {lightShadowStrengthToValue} " +
                           $"in {duration} seconds " +
                           $"with {(customEase ? "Custom" : easeType.ToString())} Ease.";
            }

            return string.Empty;
        }

        /// <summary>
        /// None labels have no join prefix and no ease, and GenerateItemLabel returns them without
        /// the delay suffix.
        /// </summary>
        string GenerateNoneItemLabel()
        {
            switch (noneTweenType)
            {
                case NoneTweenType.Interval:
                    return $"Waiting {duration} seconds.";
                case NoneTweenType.Callback:
                    return $"Executing Callback named \"{CallbackName}\".";
            }

            return string.Empty;
        }

        /// <summary>
        /// Unity stores serialized enum fields as their integer values, so reordering or inserting
        /// members changes what already saved items select; this holds for every enum below. All
        /// selects the vector field, and X, Y or Z the single value.
        /// </summary>
        public enum AxisType
        {
            All,
            X,
            Y,
            Z
        }

        public enum CanvasGroupTweenType
        {
            Fade
        }

        public enum LightTweenType
        {
            Color,
            Intensity,
            ShadowStrength
        }

        public enum MaterialTweenType
        {
            Color,
            Fade,
            Float
        }

        public enum NoneTweenType
        {
            Interval,
            Callback
        }

        /// <summary>
        /// Shared by the punch and shake settings; the values name which Transform property is
        /// affected.
        /// </summary>
        public enum PunchShakeType
        {
            Position,
            Rotation,
            Scale
        }

        public enum RigidbodyTweenType
        {
            Move,
            Rotate,
            LookAt,
            Path
        }

        public enum TransformTweenType
        {
            Move,
            Rotate,
            LookAt,
            Scale,
            Punch,
            Shake,
            Path
        }

        /// <summary>
        /// None has no component behind it; its items build interval or callback Sequences.
        /// </summary>
        public enum TweenTarget
        {
            Transform,
            Rigidbody,
            Material,
            CanvasGroup,
            Light,
            None
        }

        /// <summary>
        /// Private to this class. From triggers tweener.From() in GenerateTween.
        /// </summary>
        enum TweenType
        {
            To,
            From
        }
    }
}
