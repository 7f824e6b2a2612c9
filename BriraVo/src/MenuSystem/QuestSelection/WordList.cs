/*
 * Holds two fixed word tables as public static arrays with no methods, so any code reads and
 * indexes them directly. Neither array is readonly, so a caller that assigns a new array or
 * changes an entry changes it for every later reader while the game runs. Every character in both
 * tables can be entered on KeyboardMenu's grid, which has cells for the letters, the space and the
 * apostrophe.
 */
namespace BriraVo.MenuSystem.QuestSelection
{
    /// <summary>
    /// values are the lower case words the quest name field offers as completions; randomQuests
    /// are the names "Play Random Quest" picks from.
    /// </summary>
    public class WordList
    {
        /// <summary>
        /// Each entry is a single word of lower-case letters only, with no spaces, digits or
        /// punctuation. The order is close to alphabetical but not strict: laugh comes before
        /// lance. Near forms such as ice and iced, or plain and plains, are separate entries. An
        /// entry added here keeps the table's form only if it is lower case and has no spaces.
        /// </summary>
        public static string[] values =
        {
            "about", "above", "across", "adventure", "after", "again", "against", "air", "all", "along", "always", "ancient", "and", "angry", "animal",
            "answer", "apple", "arena", "army", "arrow", "ash", "autumn", "away", "axe", "baby", "back", "bad", "ball", "band", "bane", "bank", "bard",
            "baron", "battle", "bear", "beast", "beautiful", "because", "bee", "before", "began", "begin", "behind", "bell", "below", "best", "better",
            "between", "big", "bird", "black", "blade", "blazing", "blood", "blue", "boat", "body", "bold", "bone", "book", "both", "bounce", "bouncy",
            "box", "boy", "brave", "bread", "bridge", "bright", "bring", "broken", "brother", "brown", "build", "burning", "but", "buzz", "call", "came",
            "camp", "can", "candle", "cape", "captain", "carrot", "castle", "cat", "cave", "chain", "change", "charge", "child", "city", "clear", "clever",
            "cloud", "coast", "cold", "color", "come", "common", "country", "courage", "court", "cow", "crown", "cruel", "cry", "cup", "curse", "dagger",
            "dance", "danger", "dark", "dawn", "day", "dead", "deep", "desert", "did", "different", "dinner", "do", "doctor", "dog", "door", "down", "dragon",
            "dream", "drink", "dry", "duel", "dungeon", "during", "dust", "each", "eagle", "early", "earth", "east", "easy", "eat", "echo", "egg", "eight",
            "empire", "end", "enemy", "enough", "escape", "even", "evening", "ever", "every", "evil", "eye", "face", "fair", "fall", "false", "family",
            "far", "farm", "fast", "father", "fear", "feast", "field", "fierce", "fight", "fire", "first", "fish", "five", "flame", "flower", "fly",
            "fog", "follow", "food", "fool", "for", "forest", "forever", "fork", "fort", "fortress", "four", "fox", "free", "friend", "from", "frost",
            "frozen", "full", "game", "garden", "gate", "ghost", "giant", "gift", "girl", "give", "glacial", "glory", "go", "goat", "gold", "golden",
            "good", "grand", "grass", "great", "greed", "green", "grey", "ground", "group", "grow", "guard", "hall", "hammer", "hand", "happy", "hard",
            "harvest", "have", "head", "heart", "heavy", "help", "here", "hero", "hidden", "high", "hill", "his", "hold", "hole", "home", "honey", "hope",
            "horn", "horse", "hot", "hound", "house", "how", "hunger", "hunt", "ice", "iced", "idea", "into", "iron", "island", "its", "jewel", "join",
            "journey", "joy", "jump", "just", "keep", "kind", "king", "kingdom", "knight", "know", "lake", "land", "large", "last", "late", "laugh",
            "lance", "leaf", "learn", "left", "legend", "letter", "life", "light", "like", "lion", "little", "live", "long", "look", "lord", "lost", "love",
            "low", "luck", "made", "magic", "make", "man", "many", "map", "march", "marsh", "master", "matchstick", "meadow", "meet", "merry", "midnight",
            "might", "mighty", "mill", "mind", "moon", "more", "morning", "most", "mother", "mountain", "move", "much", "music", "must", "mystery",
            "name", "near", "need", "never", "new", "next", "night", "nine", "noble", "north", "nothing", "now", "oak", "ocean", "often", "old", "once",
            "one", "only", "open", "orange", "order", "other", "our", "out", "over", "own", "page", "palace", "paper", "party", "pasture", "path",
            "peace", "people", "perfect", "pie", "place", "plague", "plain", "plains", "play", "please", "point", "pony", "poor", "power", "prince",
            "princess", "proud", "purple", "queen", "quest", "quick", "quiet", "rabbit", "rain", "rainbow", "raven", "ready", "real", "rebel", "red",
            "rest", "revolution", "rich", "ride", "right", "ring", "river", "road", "rock", "rose", "round", "royal", "run", "sad", "said", "sail", "same",
            "sand", "say", "school", "sea", "second", "secret", "see", "seven", "shadow", "shield", "ship", "short", "show", "side", "silent", "silver",
            "simple", "sing", "sister", "six", "sky", "sleep", "slow", "small", "smile", "snow", "soft", "some", "song", "soon", "sound", "south",
            "spear", "spirit", "spring", "squid", "stand", "star", "start", "stone", "storm", "story", "strange", "street", "strong", "such", "summer",
            "sun", "sweet", "swift", "sword", "table", "take", "tale", "tall", "tavern", "tear", "tell", "ten", "than", "that", "the", "their", "then",
            "there", "these", "they", "thing", "think", "this", "three", "thunder", "tide", "time", "tiny", "tired", "together", "tomorrow", "tower",
            "town", "travel", "treasure", "tree", "trident", "true", "turn", "twin", "two", "under", "until", "upon", "valley", "very", "village",
            "voice", "wait", "walk", "wall", "war", "warm", "watch", "water", "wave", "way", "weary", "west", "what", "when", "where", "which", "while",
            "white", "whole", "why", "wild", "wildwoods", "will", "wind", "winter", "wise", "with", "wizard", "wolf", "wonder", "wood", "word", "work",
            "world", "would", "write", "year", "yellow", "yes", "young", "your", "zone"
        };

        /// <summary>
        /// There are thirty-six names, so valid indexes run from 0 through 35. Unlike values, the
        /// names use mixed case, spaces and apostrophes, as in The Plague Doctor's Cape. Each of
        /// those characters has a cell on KeyboardMenu's grid: the space is at cell 29 and the
        /// apostrophe at cell 37. Not every word of a name appears in values. Wax, Oath, Bunny and
        /// Ashwood are absent, so these names cannot be built from completions alone.
        /// </summary>
        public static string[] randomQuests =
        {
            "Baron's Bane", "Iron Meadow", "The Bouncy Castle", "Carrot Feast", "Frozen Tide", "Midnight Escape", "Squid Revolution", "Golden Pasture",
            "Rebel Song", "The Plague Doctor's Cape", "Thunder Hill", "Silent Marsh", "Raven Tower", "Honey Bunny", "Wild Wolf Road", "Glacial Dawn",
            "Broken Crown", "The Weary Traveler", "Burning Plains", "Secret Letter", "Brave Little Page", "Ancient Oak", "Crown of Greed", "Dragon Valley",
            "The Lost Lance", "Merry Mill", "Stone Bridge", "Shadow Hunt", "Orphan's Oath", "Rainbow Fortress", "Moon Over Ashwood", "Storm Harvest",
            "Purple Wax", "The Fool's Gold", "Noble Heart", "Candle Court"
        };
    }
}
