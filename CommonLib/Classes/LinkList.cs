using System;
using System.Collections.Generic;

namespace CommonLib.Classes
{
    /// <summary>
    /// Singly linked list whose Head is null when empty. Add walks to the tail, so each append
    /// costs time proportional to the length.
    /// </summary>
    public class LinkList<T>
    {
        private LinkNode<T> head;

        public LinkNode<T> Head
        {
            get { return head; }
            set { head = value; }
        }
        public LinkList()
        {
            this.head = null;//构造空的单向列表对象         
        }
        /// <summary>
        /// Walk every node in the linked list
        /// </summary>
        /// <param name="headNode">Head node</param>
        /// <param name="act">delegate</param>
        public void Walk(LinkNode<T> headNode, Action<T> act)
        {
            // Walks from the given node, which need not be Head. A null start makes no calls.
            for (var node = headNode; node != null; node = node.Next)
            {
                act(node.Key);
            }
        }
        /// <summary>
        /// Add data to the end
        /// </summary>
        /// <param name="key">Item that want to add</param>
        /// <returns>Went to add to the newly created list item</returns>
        public LinkNode<T> Add(T key)
        {
            // Returns the new node, which is now the tail.
            var newnode = new LinkNode<T>(key);
            if (head == null)
            {
                head = newnode;
            }
            else
            {
                var last = head;
                while (last.Next != null)
                {
                    last = last.Next;
                }
                last.Next = newnode;
            }
            return newnode;
        }

        /// <summary>
        /// Add the data to end
        /// </summary>
        /// <param name="keys">Items that want to add</param>
        public void Add(T[] keys)
        {
            // Keys are appended in array order. An empty array changes nothing.
            foreach (var key in keys)
            {
                Add(key);
            }
        }

        /// <summary>
        /// Delete the data of the specified node
        /// </summary>
        /// <param name="node">Specify the node</param>
        public void Delete(LinkNode<T> node)
        {
            // Precondition: node.Next must not be null. The next node's key is copied into this
            // node and the next node is unlinked, so this node object stays in the list.
            node.Key = node.Next.Key;
            node.Next = node.Next.Next;
        }

        /// <summary>
        /// Reverse the LinkedList
        /// </summary>
        /// <param name="head">Header</param>
        /// <returns>Head node after reversing</returns>
        public LinkNode<T> Reverse(LinkNode<T> head)
        {
            // Recursion depth equals the list length. Head is not updated, so the caller must
            // store the result. Example: 1→2→3 becomes 3→2→1, and node 1 ends with Next null.
            if (head == null || head.Next == null)
                return head;
            var next = head.Next;
            var rehead = Reverse(next);
            next.Next = head;
            head.Next = null;
            return rehead;
        }

        /// <summary>
        /// Calculation into the middle of the node
        /// </summary>
        /// <param name="head">Head node</param>
        /// <returns>Middle node</returns>
        public LinkNode<T> FindMid(LinkNode<T> head)
        {
            // p moves two nodes for each one q moves. With 5 nodes the 3rd is returned, and with 4
            // nodes also the 3rd. A null head returns null.
            LinkNode<T> p = head, q = head;
            while (p != null)
            {
                if (p.Next != null)
                    p = p.Next.Next;
                else
                    break;
                q = q.Next;
            }
            return q;
        }

        /// <summary>
        /// Node of the statistics
        /// </summary>
        /// <returns>Node of the total number</returns>
        public int Count()
        {
            // Walks a copy of head so the loop never touches the head node. Each pass of the
            // do-loop counts one node.
            int result = 0;
            if (head == null)//第1种情况，链表是空的
                return result;

            //第2种情况，链表不是空的
            var node = head.Clone();
            do
            {
                node = node.Next;
                result++;
            } while (node != null);
            return result;
        }

        /// <summary>
        /// Clear all linked list
        /// </summary>
        public void Clear()
        {
            // Ends with Head null. The nodes themselves keep their Next links.
            while (Head != null)
            {
                Head = Head.Next;
            }
        }
    }
    //链表节点
    public class LinkNode<T>
    {
        public T Key { get; set; }//声明该节点的数据域
        public LinkNode<T> Next { get; set; }
        /// <summary>
        /// A new node starts with Next null.
        /// </summary>
        public LinkNode(T k)
        {
            Key = k;
        }
        public LinkNode<T> Clone()
        {
            // Shallow copy: Key and Next are shared with the source node.
            return new LinkNode<T>(this.Key) { Next = this.Next };
        }
    }
}
