/// <summary>
/// A subclass of MJUIButton that adds nothing and behaves exactly like it.
/// </summary>
public class MJUIButton2 : MJUIButton
{
}
