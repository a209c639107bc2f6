// Stand-in for Unity.Profiling: the game only names the namespace, so one empty type keeps it.
namespace Unity.Profiling
{
    public struct ProfilerMarker
    {
    }
}
