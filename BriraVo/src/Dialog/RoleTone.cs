namespace BriraVo.Dialog
{
    /// <summary>
    /// These constants store the dialog tone
    /// </summary>
    public class RoleTone
    {
        /// <summary>
        /// Tone constants, numbered from 0.
        /// </summary>
        public const int Angry = 0;
        public const int Happy = 1;
        public const int Serious = 2;
        public const int Shy = 3;

        private RoleTone()
        {
        }
    }
}
