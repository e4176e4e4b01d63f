// Stand-in for Unity's UnityEngine.ParticleSystem: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>
    /// A particle system's state: playing or not, particles emitted, and the texture-sheet row
    /// settings. Nothing is simulated or drawn.
    /// </summary>
    public class ParticleSystem : Component
    {
        private int m_RowIndex;
        private bool m_UseRandomRow;

        public bool isPlaying { get; private set; }

        /// <summary>Stand-in only: how many particles Emit has been asked for in all.</summary>
        public int EmittedCount { get; private set; }

        /// <summary>The texture-sheet module; as in Unity, its setters write through to this system.</summary>
        public TextureSheetAnimationModule textureSheetAnimation
        {
            get { return new TextureSheetAnimationModule(this); }
        }

        /// <summary>Starts this system (and those below it when i_WithChildren).</summary>
        public void Play(bool i_WithChildren = true)
        {
            setPlaying(true, i_WithChildren);
        }

        /// <summary>Stops this system (and those below it when i_WithChildren).</summary>
        public void Stop(bool i_WithChildren = true)
        {
            setPlaying(false, i_WithChildren);
        }

        public void Emit(int i_Count)
        {
            EmittedCount += Mathf.Max(0, i_Count);
        }

        private void setPlaying(bool i_Playing, bool i_WithChildren)
        {
            isPlaying = i_Playing;
            if (i_WithChildren)
            {
                foreach (ParticleSystem l_Child in GetComponentsInChildren<ParticleSystem>(true))
                {
                    l_Child.isPlaying = i_Playing;
                }
            }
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
