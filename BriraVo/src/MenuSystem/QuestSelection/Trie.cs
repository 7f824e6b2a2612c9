/*
 * Stores words in a character tree for exact lookup and prefix completion. Each node keeps the
 * full string spelled by its path from the root, so results come straight from the nodes without
 * being rebuilt. terminal marks nodes where an inserted word ends, and load fills the tree from
 * WordList.values through insert.
 */
using System.Collections.Generic;

namespace BriraVo.MenuSystem.QuestSelection
{
    public class Trie
    {
        protected Dictionary<char, Trie> children;
        protected string value;
        protected bool terminal;

        public Trie() : this(null) { }
        private Trie(string value)
        {
            this.value = value;
            this.children = new Dictionary<char, Trie>();
        }

        public void load()
        {
            for (int i = 0; i < WordList.values.Length; i++)
            {
                this.insert(WordList.values[i]);
            }
        }
        
        /// <summary>
        /// Appends c to this node's string; at the root value is null, so the child holds just c.
        /// </summary>
        protected void add(char c)
        {
            string value;
            if (this.value == null)
            {
                value = "" + c;
            }
            else
            {
                value = this.value + c;
            }

            this.children.Add(c, new Trie(value));
        }

        public void insert(string word)
        {
            // Children are added only when missing, since Dictionary.Add would throw on a
            // duplicate key.
            if (word == null) return;
            Trie node = this;
            for (int i = 0; i < word.Length; i++)
            {
                if (!node.children.ContainsKey(word[i]))
                {
                    node.add(word[i]);
                }
                node = node.children[word[i]];
            }
            node.terminal = true;
        }

        /// <summary>
        /// Returns the path's string even when no word ends there: after inserting "cat",
        /// find("ca") gives "ca", while a missing character gives "".
        /// </summary>
        public string find(string word)
        {
            Trie node = this;
            for (int i = 0; i < word.Length; i++)
            {
                if (!node.children.ContainsKey(word[i]))
                {
                    return "";
                }
                node = node.children[word[i]];
            }
            return node.value;
        }

        public List<string> autoComplete(string prefix)
        {
            Trie node = this;
            for (int i = 0; i < prefix.Length; i++)
            {
                if (!node.children.ContainsKey(prefix[i]))
                {
                    return new List<string>();
                }
                node = node.children[prefix[i]];
            }
            return node.allPrefixes();
        }

        /// <summary>
        /// Depth-first, each node's own word before its children's, so after inserting "car" and
        /// "cart", autoComplete("car") returns "car" then "cart".
        /// </summary>
        protected List<string> allPrefixes()
        {
            List<string> results = new List<string>();
            if (this.terminal)
            {
                results.Add(this.value);
            }
            foreach (KeyValuePair<char, Trie> entry in this.children)
            {
                Trie child = entry.Value;
                results.AddRange(child.allPrefixes());
            }
            return results;
        }
    }
}
