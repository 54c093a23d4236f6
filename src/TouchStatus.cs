/// <summary>
/// A two-state touch flag: NoTouch is 0 and the default, DidTouch is 1.
/// </summary>
public enum TouchStatus {
    NoTouch,
    DidTouch,
}
