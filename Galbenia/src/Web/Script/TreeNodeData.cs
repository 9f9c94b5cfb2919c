using System;
using System.Collections.Generic;

namespace Galbenia.Web.Script
{
    /// <summary>A node of a tree: its text and its data.</summary>
    public interface ITreeNode
    {
        string Text { get; set; }

        object Data { get; set; }
    }

    /// <summary>One node of a tree a service sends to the client: its text, its data and its children.</summary>
    [Serializable]
    public class TreeNodeData : ITreeNode
    {
        readonly List<ITreeNode> childNodes = new List<ITreeNode>();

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

        public List<ITreeNode> ChildNodes
        {
            get { return childNodes; }
        }

        public TreeNodeData AddChild(string text)
        {
            return AddChild(text, null);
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
