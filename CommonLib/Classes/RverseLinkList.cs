namespace CommonLib.Classes
{
    /// <summary>
    /// List whose Add prepends, so Add(new[] {1, 2, 3}) leaves 3→2→1.
    /// </summary>
    public class RverseLinkList<T>
    {
        private LinkNode<T> head;

        public LinkNode<T> Head
        {
            get { return head; }
            set { head = value; }
        }
        public RverseLinkList()
        {
            //构造空列表对象head          
            this.head = null;   //创建名空链表，链表头就是空的
        }
        /// <summary>
        /// Add data to the head
        /// </summary>
        /// <param name="key">Item that want to add</param>
        /// <returns>Went to add to the newly created list item</returns>
        public LinkNode<T> Add(T key)
        {
            var newnode = new LinkNode<T>(key);
            if (head == null)//链表是空的
            {
                head = newnode;
            }
            else
            {
                // Prepending takes constant time, whatever the length.
                newnode.Next = head;
                head = newnode;
            }
            return newnode;
        }

        /// <summary>
        /// Add data to the head
        /// </summary>
        /// <param name="keys">Items that want to add</param>
        public void Add(T[] keys)
        {
            // Later array items end up nearer the head. An empty array changes nothing.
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
            // Only the given node is unlinked. Clear passes Head, so each call drops the first node.
            if (head == node)
            {
                head = node.Next;
                return;
            }
            var previous = head;
            while (previous != null && previous.Next != node)
                previous = previous.Next;
            if (previous != null)
                previous.Next = node.Next;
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
            // Each Delete(Head) advances the head by one until it is null.
            while (Head != null)
            {
                Delete(Head);
            }
        }
    }
}
