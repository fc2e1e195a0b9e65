// Stands in for the Eazy Sound Manager plug-in's Audio class; the game names the type only.
namespace EazyTools.SoundManager
{
    public class Audio
    {
    }
}
