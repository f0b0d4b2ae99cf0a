/// <summary>
/// An internal class declared with no members.
/// </summary>
internal class TPCode_DON
{
}
