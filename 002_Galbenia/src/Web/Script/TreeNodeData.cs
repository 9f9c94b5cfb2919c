using System;
using System.Collections.Generic;

namespace Galbenia.Web.Script
{
    /// <summary>One node of a tree a service sends to the client: its text, its data and its children.</summary>
    [Serializable]
    public class TreeNodeData
    {
        readonly List<TreeNodeData> childNodes = new List<TreeNodeData>();

        public TreeNodeData()
        {
        }

        public TreeNodeData(string text, object data)
        {
            Text = text;
            Data = data;
        }

        public string Text { get; set; }

        public object Data { get; set; }

        public List<TreeNodeData> ChildNodes
        {
            get { return childNodes; }
        }

        public TreeNodeData AddChild(string text, object data)
        {
            return AddChild(new TreeNodeData(text, data));
        }

        public TreeNodeData AddChild(TreeNodeData node)
        {
            childNodes.Add(node);
            return node;
        }
    }
}
