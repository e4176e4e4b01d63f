// Stand-in for Unity's UnityEngine.ParticleSystem: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>
    /// A particle system: nothing is simulated or drawn.
    /// </summary>
    public class ParticleSystem : Component
    {
        /// <summary>The texture-sheet module (its settings are not kept: nothing is drawn).</summary>
        public TextureSheetAnimationModule textureSheetAnimation
        {
            get { return new TextureSheetAnimationModule(); }
        }

        /// <summary>Starts this system (nothing is simulated).</summary>
        public void Play()
        {
        }

        public void Emit(int i_Count)
        {
        }

        /// <summary>The texture-sheet animation settings of a particle system.</summary>
        public struct TextureSheetAnimationModule
        {
            public int rowIndex { get; set; }

            public bool useRandomRow { get; set; }
        }
    }
}
