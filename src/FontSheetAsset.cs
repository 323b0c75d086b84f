namespace P31Supersonic
{
	/// <summary>
	/// A font sheet; SpriteExample holds one for other code to use.
	/// </summary>
	public class FontSheetAsset
	{
	}
}
