/// <summary>
/// Adds nothing to the base, so it shows and hides by switching its canvas group instantly.
/// </summary>
public class UIAnnounceTimeUp : UIAnnouncement {
}
