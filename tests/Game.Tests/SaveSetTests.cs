using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using RootManagers;
using Xunit;

namespace Game.Tests
{
    public class SaveSetTests
    {
        // A save is a BinaryFormatter image: the node the flow stands on and its call stack must come back.
        [Fact]
        public void NodePositionAndCallStackSurviveASaveImage()
        {
            var set = new RootManagerSaveSet();
            set.currentNode.Set(7, "chapter1");
            set.stackList.Add(new RootManagerSaveSet.isNodeData(3, "main"));

            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, set);
            stream.Position = 0;
            var back = (RootManagerSaveSet)new BinaryFormatter().Deserialize(stream);

            Assert.Equal("chapter1", back.currentNode.file);
            Assert.Equal(7, back.currentNode.id);
            Assert.Equal(-1, back.nextNode.id);
            Assert.Equal("main", back.stackList[0].file);
            Assert.Equal(3, back.stackList[0].id);
        }
    }
}
