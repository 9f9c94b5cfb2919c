using System;
using System.Collections.Generic;

namespace Galbenia.Web.Script
{
    /// <summary>The keys a menu item answers to.</summary>
    public enum Shortcut
    {
        None,
        F2,
        CtrlAltL
    }

    /// <summary>One item of the client's main menu: its text, its parameter and its sub-items.</summary>
    [Serializable]
    public class MenuNode
    {
        readonly List<MenuNode> childNodes = new List<MenuNode>();

        public MenuNode()
        {
        }

        public MenuNode(string text, object param)
        {
            Text = text;
            Param = param;
        }

        public string Text { get; set; }

        /// <summary>What the client does with the item (its action, page, ...).</summary>
        public object Param { get; set; }

        /// <summary>A separator is drawn before the item.</summary>
        public bool BeginGroup { get; set; }

        public Shortcut Shortcut { get; set; }

        public List<MenuNode> ChildNodes
        {
            get { return childNodes; }
        }

        public MenuNode AddChild(MenuNode node)
        {
            childNodes.Add(node);
            return node;
        }
    }

    /// <summary>The top of a menu: its children are the menu bar's items.</summary>
    [Serializable]
    public class RootMenuNode : MenuNode
    {
    }
}
