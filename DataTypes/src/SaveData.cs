/**
 * Object made to encapsulate a player's saved options, unlocks and recent quests
 */

using System;
using System.Linq;

namespace DataTypes
{
    /// <summary>
    /// Holds one save's options (per-player invert and vibration, volumes), unlock flags and a
    /// most-recent-first list of recent quests. Arrays are sized once in the constructor and later
    /// methods rely on those sizes.
    /// </summary>
    public class SaveData
    {
        public int[] invertControllers;
        public int[] vibration;
        public int sfxVolume;
        public int musicVolume;


        public bool[] charactersUnlocked;
        public bool[] weaponsUnlocked;
        public bool[] espionageUnlocked;
        public string[] recentQuests;



        /**
         * Modifies this SaveData instance to become a deep copy of the given one
         */
        public void deepCopy(SaveData copy)
        {
            // Loops run over this object's lengths, so the given SaveData needs arrays at least as
            // long, or an IndexOutOfRangeException is thrown. Existing arrays are overwritten in
            // place, not replaced.
            for(int i = 0; i < this.charactersUnlocked.Length; i++)
            {
                this.charactersUnlocked[i] = copy.charactersUnlocked[i];
            }
            for(int i = 0; i < this.weaponsUnlocked.Length; i++)
            {
                this.weaponsUnlocked[i] = copy.weaponsUnlocked[i];
            }
            for(int i = 0; i < this.espionageUnlocked.Length; i++)
            {
                this.espionageUnlocked[i] = copy.espionageUnlocked[i];
            }

            for(int i = 0; i < this.invertControllers.Length; i++)
            {
                this.invertControllers[i] = copy.invertControllers[i];
            }
            for(int i = 0; i < this.vibration.Length; i++)
            {
                this.vibration[i] = copy.vibration[i];
            }
            this.sfxVolume = copy.sfxVolume;
            this.musicVolume = copy.musicVolume;

            // Strings are immutable, so copying the references is enough for a deep copy.
            for(int i = 0; i < this.recentQuests.Length; i++)
            {
                this.recentQuests[i] = copy.recentQuests[i];
            }
        }

        /**
         * Initializes the options, unlock arrays and recent quests to their defaults
         */
        public SaveData()
        {
            // Four entries each, one per player slot; 0 means not inverted.
            this.invertControllers = new int[4];
            for(int i = 0; i < this.invertControllers.Length; i++) {this.invertControllers[i] = 0;}
            this.vibration = new int[4];
            for(int i = 0; i < this.vibration.Length; i++) {this.vibration[i] = 1;}
            this.sfxVolume = 5;
            this.musicVolume = 5;

            // Sizes 8, 14 and 24 are the counts every unlock loop and index assumes.
            this.charactersUnlocked = new bool[8];
            for(int i = 0; i < this.charactersUnlocked.Length; i++) {this.charactersUnlocked[i] = false;}
            this.weaponsUnlocked = new bool[14];
            for(int i = 0; i < this.weaponsUnlocked.Length; i++) {this.weaponsUnlocked[i] = false;}
            this.espionageUnlocked = new bool[24];
            for(int i = 0; i < this.espionageUnlocked.Length; i++) {this.espionageUnlocked[i] = false;}
            // Null marks an empty quest slot; the quest methods skip or test for null.
            this.recentQuests = new string[8];
            for(int i = 0; i < this.recentQuests.Length; i++) {this.recentQuests[i] = null;}
        }

        /**
         * Sets the unlock state of the given entry.
         * Returns TRUE if the state changed, FALSE otherwise.
         */
        public bool setCharacterUnlock(int type, bool value)
        {
            // Returns true only on an actual change, so a caller can tell a newly earned unlock
            // from a repeat. An index outside the array throws.
            bool newAchievement = false;
            newAchievement = (this.charactersUnlocked[type] != value);
            this.charactersUnlocked[type] = value;

            return newAchievement;
        }
        public bool setWeaponUnlock(int type, bool value)
        {
            bool newAchievement = false;
            newAchievement = (this.weaponsUnlocked[type] != value);
            this.weaponsUnlocked[type] = value;

            return newAchievement;
        }
        public bool setEspionageUnlock(int type, bool value)
        {
            bool newAchievement = false;
            newAchievement = (this.espionageUnlocked[type] != value);
            this.espionageUnlocked[type] = value;

            return newAchievement;
        }

        /**
         * Adds the given string to the front of the recentQuests list, pushing everything else down and removing the last one.
         * If the string is already in the list, removes the old one before moving the others down.
         */
        public void addNewQuest(String addition)
        {
            // Null or empty strings are ignored, so cleared slots and the list order stay
            // untouched.
            if(addition == null || "".Equals(addition))
            {
                return;
            }

            // Works on a copy sized like recentQuests, then writes back element by element, so the
            // existing array object is kept.
            String[] newQuests = new String[this.recentQuests.Length];
            for(int i = 0; i < newQuests.Length; i++)
            {
                newQuests[i] = this.recentQuests[i];
            }

            int indexToRemove = -1;
            // Stops at the first match; addNewQuest never stores a duplicate, so there is at most
            // one.
            for(int i = 0; i < newQuests.Length; i++)
            {
                if(addition.Equals(newQuests[i]))
                {
                    indexToRemove = i;
                    break;
                }
            }

            // Not found: shift every slot down one, so the oldest entry in the last slot falls off
            // the end.
            if(indexToRemove < 0)
            {
                for(int i = newQuests.Length - 1; i > 0; i--)
                {
                    newQuests[i] = newQuests[i-1];
                }
            }
            else if(indexToRemove > 0)
            {
                for(int i = indexToRemove; i > 0; i--)
                {
                    newQuests[i] = newQuests[i-1];
                }
            }

            newQuests[0] = addition;
            for(int i = 0; i < this.recentQuests.Length; i++)
            {
                this.recentQuests[i] = newQuests[i];
            }
        }

        /*
         * Compares the options-only saved information in this object to the respective information in the given entity.
         * Returns TRUE if they are the same, FALSE other.
         */
        public bool EqualsOptions(SaveData other)
        {
            // Compares volumes and the per-player arrays; recentQuests is ignored.
            for(int i = 0; i < this.invertControllers.Length; i++)
            {
                if(this.invertControllers[i] != other.invertControllers[i])
                {
                    return false;
                }
            }
            for(int i = 0; i < this.vibration.Length; i++)
            {
                if(this.vibration[i] != other.vibration[i])
                {
                    return false;
                }
            }
            if(this.sfxVolume != other.sfxVolume)
            {
                return false;
            }
            if(this.musicVolume != other.musicVolume)
            {
                return false;
            }
            return true;
        }

        /*
         * Compares the achievement-only saved information in this object to the respective information in the given entity.
         * Returns TRUE if they are the same, FALSE other.
         */
        public bool EqualsAchievements(SaveData other)
        {
            // Only the three unlock arrays are compared; options and quests are ignored.
            for(int i = 0; i < this.charactersUnlocked.Length; i++)
            {
                if(this.charactersUnlocked[i] != other.charactersUnlocked[i])
                {
                    return false;
                }
            }
            for(int i = 0; i < this.weaponsUnlocked.Length; i++)
            {
                if(this.weaponsUnlocked[i] != other.weaponsUnlocked[i])
                {
                    return false;
                }
            }
            for(int i = 0; i < this.espionageUnlocked.Length; i++)
            {
                if(this.espionageUnlocked[i] != other.espionageUnlocked[i])
                {
                    return false;
                }
            }

            return true;
        }

        /**
         * Counts and returns the number of unlocked Espionage quests
         */
        public int getEspionageCount()
        {
            int count = 0;
            for(int i = 0; i < this.espionageUnlocked.Length; i++)
            {
                if(this.espionageUnlocked[i])
                {
                    count += 1;
                }
            }
            return count;
        }

        /**
         * Compares the options and achievement saved information in this object to the respective information in the given entity.
         * Returns TRUE if they are the same, FALSE other.
         */
        public bool Equals(SaveData other)
        {
            // Excludes recentQuests. This overloads Equals rather than overriding object.Equals,
            // so collections and GetHashCode still use reference equality.
            return EqualsAchievements(other) && EqualsOptions(other);
        }

        /**
         * Clears the recentQuests array
         */
        public void clearQuests()
        {
            for(int i = 0; i < this.recentQuests.Length; i++)
            {
                this.recentQuests[i] = null;
            }
        }

        /**
         * Sets all the achievements to FALSE
         */
        public void clearAchievements()
        {
            for(int i = 0; i < this.charactersUnlocked.Length; i++)
            {
                this.charactersUnlocked[i] = false;
            }
            for(int i = 0; i < this.weaponsUnlocked.Length; i++)
            {
                this.weaponsUnlocked[i] = false;
            }
            for(int i = 0; i < this.espionageUnlocked.Length; i++)
            {
                this.espionageUnlocked[i] = false;
            }
        }

        /**
         * Returns TRUE if all achievements are unlocked, FALSE otherwise
         */
        public bool isAllUnlocked()
        {
            for(int i = 0; i < this.charactersUnlocked.Length; i++)
            {
                if(!this.charactersUnlocked[i])
                {
                    return false;
                }
            }
            for(int i = 0; i < this.weaponsUnlocked.Length; i++)
            {
                if(!this.weaponsUnlocked[i])
                {
                    return false;
                }
            }
            for(int i = 0; i < this.espionageUnlocked.Length; i++)
            {
                if(!this.espionageUnlocked[i])
                {
                    return false;
                }
            }
            return true;
        }

        /**
         * Returns whether or not the entry at the given index of the given tile type has been unlocked
         */
        public bool isExtraUnlocked(int iconType, int iconIndex)
        {
            // Negative indexes give false; too-large indexes still throw.
            if(iconIndex < 0)
            {
                return false;
            }
            // An unknown tile type gives false rather than throwing.
            switch(iconType)
            {
                case (int)EspionageSelectTileType.CHARACTER_TILE:
                    return this.charactersUnlocked[iconIndex];

                case (int)EspionageSelectTileType.WEAPON_TILE:
                    return this.weaponsUnlocked[iconIndex];

                case (int)EspionageSelectTileType.MISSION_TILE:
                    return this.espionageUnlocked[iconIndex];

                default:
                    return false;
            }
        }

        /**
         * Returns TRUE if recentQuests contains a quest containing the given word, FALSE otherwise
         */
        public bool recentQuestContainsWord(String word)
        {
            if(word != null)
            {
                for(int i = 0; i < this.recentQuests.Length; i++)
                {
                    // Case-insensitive substring match via ToUpper on both sides, so "fort"
                    // matches "Old Fortress". Null slots are skipped.
                    if(this.recentQuests[i] != null && this.recentQuests[i].ToUpper().Contains(word.ToUpper()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /**
         * Returns 1/-1 if the given player's controller has invert disabled/enabled respectively
         */
        public int getPlayerControlDirection(int playerIndex)
        {
            // Any nonzero value counts as inverted, so 2 also gives -1. The result is meant to
            // multiply an input axis.
            if(this.invertControllers[playerIndex] != 0)
            {
                return -1;
            }
            return 1;
        }

        /**
         * Returns TRUE if all Espionage Quests have been cleared, FALSE otherwise
         */
        public bool isEspionageComplete()
        {
            // Same check as the espionage part of isAllUnlocked.
            for(int i = 0; i < this.espionageUnlocked.Length; i++)
            {
                if(!this.espionageUnlocked[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
