// Stand-in for the FingerGestures plug-in: only the swipe directions the scripts name.
public class FingerGestures {
    public enum SwipeDirection { Left, Right, Up, Down }
}
