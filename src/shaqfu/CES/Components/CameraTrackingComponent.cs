/*
 * Plain camera-tracking data: the lower-case fields are tuning values, and the properties hold
 * runtime state; no logic lives here.
 */
namespace com.lordazo.shaqfu.CES.Components
{
    public struct CameraTrackingComponent
    {
        public float drag;
        public float targetSmoothing;
        public float thresholdAngleLeft;
        public float thresholdAngleRight;
        public float maxVelocity;
        public float camSpeed;

        public float Displacement { get; set; }
        public float Velocity { get; set; }
        public bool IsRunning { get; set; }
        public float MoveSpeedX { get; set; }
        public float CurrentTarget { get; set; }
        public bool IsDisabled { get; set; }
    }
}
