// Stand-in for Unity's UnityEngine.ParticleSystem: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>
    /// A particle system's state: playing or not, and the texture-sheet row settings. Nothing is
    /// simulated or drawn.
    /// </summary>
    public class ParticleSystem : Component
    {
        private int m_RowIndex;
        private bool m_UseRandomRow;

        public bool isPlaying { get; private set; }

        /// <summary>The texture-sheet module; as in Unity, its setters write through to this system.</summary>
        public TextureSheetAnimationModule textureSheetAnimation
        {
            get { return new TextureSheetAnimationModule(this); }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Emit(int i_Count)
        {
        }

        /// <summary>The texture-sheet animation settings of a particle system.</summary>
        public struct TextureSheetAnimationModule
        {
            private readonly ParticleSystem m_System;

            internal TextureSheetAnimationModule(ParticleSystem i_System)
            {
                m_System = i_System;
            }

            public int rowIndex
            {
                get { return m_System.m_RowIndex; }
                set { m_System.m_RowIndex = value; }
            }

            public bool useRandomRow
            {
                get { return m_System.m_UseRandomRow; }
                set { m_System.m_UseRandomRow = value; }
            }
        }
    }
}
