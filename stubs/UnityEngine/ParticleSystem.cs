// Stand-in for UnityEngine.ParticleSystem: there is no particle simulation; the calls do nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
        public void Clear() { }
        public void Emit(int count) { }
    }
}
