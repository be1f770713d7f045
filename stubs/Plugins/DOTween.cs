// Headless stand-in for the DOTween plug-in: only the namespace DG.Tweening, which two scripts import and nothing calls.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
