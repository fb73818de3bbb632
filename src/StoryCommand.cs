// Story clip "Type" of Story/Text data, in the order StoryView.Next handles them.
public enum StoryCommand
{
	Say,
	HeadShow,
	HeadFadein,
	HeadHide,
	HeadFadeOut,
	HeadMove,
	ScreenFlash,
	ScreenColor,
	DialogVibrate,
	ScreenVibrate,
	ChangeBackground,
	HeadInverse,
}
