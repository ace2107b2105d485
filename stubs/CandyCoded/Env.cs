// Stand-in for the CandyCoded.env namespace: SquidBoss.cs imports it and uses nothing from it, so it holds only this marker.
namespace CandyCoded.env
{
    public static class EnvNamespace
    {
    }
}
