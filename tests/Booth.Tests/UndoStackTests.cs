using System.Collections.Generic;
using CommonLib.Classes;
using Xunit;

namespace Booth.Tests
{
    /// <summary>
    /// DrawControl keeps its undo history in a RverseLinkList: the newest drawing is the head,
    /// and undo deletes the head.
    /// </summary>
    public class UndoStackTests
    {
        [Fact]
        public void UndoTakesTheNewestDrawingFirst()
        {
            var list = new RverseLinkList<string>();
            list.Add(new[] { "line", "rectangle", "text" });
            Assert.Equal("text", list.Head.Key);

            list.Delete(list.Head);
            Assert.Equal("rectangle", list.Head.Key);
            Assert.Equal(2, list.Count());

            // A node further down goes alone.
            list.Add("circle");
            list.Delete(list.Head.Next);
            Assert.Equal(new[] { "circle", "line" }, new[] { list.Head.Key, list.Head.Next.Key });

            list.Clear();
            Assert.Null(list.Head);
            Assert.Equal(0, list.Count());
        }
    }
}
