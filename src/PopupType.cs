/// <summary>
/// Kind of popup; the value indexes Popup.popupTextures.
/// </summary>
public enum PopupType {
	POWER,
	HASTE,
	GHOST,
	POWERUP,
	ANTIMATTER
}
