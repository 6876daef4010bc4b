/// <summary>
/// Callbacks for touch start, touch end and back press.
/// </summary>
public interface ITouchListener {
	void TouchStarted(TouchController.TouchObject touch);
	void TouchEnded(TouchController.TouchObject touch);
	void BackPressed();
}
