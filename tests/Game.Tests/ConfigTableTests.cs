/*
 * Builds a two-row role table in memory, writes it to a stream with protobuf-net, reads it back
 * and checks that names, numbers and the skill list come through unchanged.
 */
using System.IO;
using gamedef;
using ProtoBuf;
using Xunit;

namespace Game.Tests
{
    public class ConfigTableTests
    {
        [Fact]
        public void RoleTableWrittenAndReadBackGivesTheSameRows()
        {
            var file = new RoleFile();
            var knight = new RoleDefine { ID = "1001", Name = "Knight", Job = 2, Star = 3 };
            knight.Skills.Add("Slash");
            file.Property.Add(knight);
            file.Property.Add(new RoleDefine { ID = "1002", Name = "Axeman", Job = 1 });

            var stream = new MemoryStream();
            Serializer.Serialize(stream, file);
            // Rewinds the stream, or Deserialize would start reading at the end that Serialize
            // left behind.
            stream.Position = 0;
            var read = Serializer.Deserialize<RoleFile>(stream);

            Assert.Equal(2, read.Property.Count);
            Assert.Equal("Knight", read.Property[0].Name);
            Assert.Equal(3, read.Property[0].Star);
            // Checks that the Skills list round-trips as a whole.
            Assert.Equal(new[] { "Slash" }, read.Property[0].Skills);
            Assert.Equal(1, read.Property[1].Job);
        }
    }
}
