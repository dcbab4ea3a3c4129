using System.Collections.Generic;

namespace iCheck.Model
{
    /// <summary>
    /// A node of a compare tree: a category, a checked item or a value. The compare window binds
    /// to these properties; CompareElement marks the differences.
    /// </summary>
    public class CheckTree
    {
        public string Content { get; set; }
        public string Parent { get; set; }
        public List<CheckTree> Childs { get; set; } = new List<CheckTree>();
        /// <summary>
        /// The value nodes of a category, keyed by the checked item.
        /// </summary>
        public Dictionary<string, CheckTree> Element { get; set; } = new Dictionary<string, CheckTree>();
        public bool IsRecomand { get; set; } = true;
        public bool IsSameValue { get; set; } = true;
        public bool isExpanded { get; set; }
        public bool isOnly { get; set; }

        public CheckTree()
        {
        }

        public CheckTree(string content, string parent)
        {
            Content = content;
            Parent = parent;
        }

        /// <summary>
        /// The first node of tree, itself included, whose Content matches, or null.
        /// </summary>
        public CheckTree FindItem(CheckTree tree, string content)
        {
            if (tree.Content == content)
                return tree;

            foreach (CheckTree child in tree.Childs)
            {
                CheckTree item = FindItem(child, content);
                if (item != null)
                    return item;
            }
            return null;
        }
    }
}
