// Stand-in for DOTween's DG.Tweening namespace (asset not available here): the game only imports it, no tween is used.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
