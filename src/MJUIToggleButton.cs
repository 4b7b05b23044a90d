/// <summary>
/// Flips selected on each release before raising MJUIButton's OnRelease event.
/// </summary>
public class MJUIToggleButton : MJUIButton
{
	public bool selected;

	public override void Release()
	{
		selected = !selected;
		base.Release();
	}
}
