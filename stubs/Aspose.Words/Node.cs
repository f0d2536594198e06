// Stand-in for Aspose.Words (not served by any registry): the document nodes callers use, a model only (every job
// that builds a document passes License.SetLicense first, which refuses).
using System.Collections.Generic;
using System.Linq;

namespace Aspose.Words
{
    /// <summary>A node of the document tree.</summary>
    public abstract class Node
    {
        private readonly List<Node> m_children = new List<Node>();

        public Node ParentNode { get; private set; }

        /// <summary>The index-th direct (or, when deep, any) child of the type, or null.</summary>
        public Node GetChild(NodeType nodeType, int index, bool isDeep)
        {
            return descendants(isDeep).Where(n => n.Type == nodeType).ElementAtOrDefault(index);
        }

        public void Remove()
        {
            if (ParentNode != null)
            {
                ParentNode.m_children.Remove(this);
                ParentNode = null;
            }
        }

        public void RemoveAllChildren()
        {
            foreach (Node child in m_children.ToList())
            {
                child.Remove();
            }
        }

        /// <summary>Inserts the node among this node's siblings, after the reference node.</summary>
        public void InsertAfter(Node node, Node refNode)
        {
            insert(node, m_children.IndexOf(refNode) + 1);
        }

        public void InsertBefore(Node node, Node refNode)
        {
            insert(node, m_children.IndexOf(refNode));
        }

        internal virtual NodeType? Type
        {
            get { return null; }
        }

        internal IEnumerable<T> Children<T>() where T : Node
        {
            return m_children.OfType<T>();
        }

        public T AppendChild<T>(T node) where T : Node
        {
            insert(node, m_children.Count);
            return node;
        }

        private void insert(Node node, int index)
        {
            node.Remove();
            node.ParentNode = this;
            m_children.Insert(System.Math.Max(0, index), node);
        }

        private IEnumerable<Node> descendants(bool isDeep)
        {
            foreach (Node child in m_children)
            {
                yield return child;
                if (isDeep)
                {
                    foreach (Node n in child.descendants(true))
                    {
                        yield return n;
                    }
                }
            }
        }
    }
}

namespace Aspose.Words
{
    /// <summary>The child nodes of one type of a node, live.</summary>
    public class NodeCollection<T> : IEnumerable<T> where T : Node
    {
        private readonly Node m_parent;

        internal NodeCollection(Node parent)
        {
            m_parent = parent;
        }

        public int Count
        {
            get { return m_parent.Children<T>().Count(); }
        }

        public T this[int index]
        {
            get { return m_parent.Children<T>().ElementAt(index); }
        }

        public void Add(T node)
        {
            m_parent.AppendChild(node);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_parent.Children<T>().ToList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
