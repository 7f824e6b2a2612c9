namespace BriraVo.Dialog
{
    /// <summary>
    /// These constants store the dialog role
    /// </summary>
    public class Role
    {
        /// <summary>
        /// Values index conversation roles; ConversationComponent switches on them, so they must
        /// stay distinct.
        /// </summary>
        public const int Opener = 0; // player says "Hello"
        public const int Provocation = 1; // player says: "You think you're so strong?"
        public const int Response = 2; // Standard response: "Yeah, I am!"
        public const int CounterResponse = 3; // Response to a response: "We'll see about that!"
        public const int Dumbfounded = 4; // Player has no response: "Uuuuuhhhh..."
        public const int Sympathy = 5; // Player expresses sympathy: "Yeah, that sucks"
        public const int Statement = 6; // New topic: "...sure does like cake."
        public const int Closer = 7; // Ending narration: "And that was a stupid conversation."
        public const int Victory = 8; // Recognition of victory: "I can't believe I won!"

        /// <summary>
        /// Private constructor: this class only holds constants.
        /// </summary>
        private Role()
        {
        }
    }
}
