// Stand-in for Unity.Profiling's ProfilerMarker: there is no profiler here, so the marks do nothing.
using System;

namespace Unity.Profiling
{
    public readonly struct ProfilerMarker
    {
        readonly string m_Name;

        public ProfilerMarker(string name) { m_Name = name; }

        public void Begin() { }
        public void End() { }

        public AutoScope Auto() { return new AutoScope(this); }

        public readonly struct AutoScope : IDisposable
        {
            readonly ProfilerMarker m_Marker;
            internal AutoScope(ProfilerMarker marker) { m_Marker = marker; marker.Begin(); }
            public void Dispose() { m_Marker.End(); }
        }
    }
}
