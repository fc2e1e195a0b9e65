/*
 * Enums classifying UI windows by type, by effect on other windows, and by collider.
 */
namespace TinyTeam.UI
{
    public enum UIType
    {
        Normal,
        Fixed,
        PopUp,
        None,
    }

    public enum UIMode
    {
        DoNothing,
        HideOther,
        NeedBack,
        NoNeedBack
    }

    public enum UICollider
    {
        None,
        Normal,
        WithBg,
    }
}
