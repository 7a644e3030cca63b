/*
 * Tests file persistence and the Serializer: XmlSerializable and BinarySerializable save and load,
 * fall back to an object set up by Init on a missing or broken file and report the failure through
 * ExceptionHandler; then the text and object modes of Serializer, and Localization. CatchErrors
 * collects what ExceptionHandler raises while one action runs. Test parallelization is off for the
 * whole assembly because ExceptionHandler's event is static, so a test running alongside could add
 * its errors to another test's list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Garvotix.Exceptions;
using Garvotix.Serializing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garvotix.Tests
{
    public class Part { public string Label { get; set; } }

    public class Machine : XmlSerializable
    {
        public string Name { get; set; }
        public object Payload { get; set; }
        public List<string> Tags { get; set; }
        /// <summary>
        /// Payload is typed object, so Part must be named as an extra type for XML serialization to
        /// write and read it; Point3 is not named, which the failing-save test relies on.
        /// </summary>
        public Machine() { XmlExtraTypes.Add(typeof(Part)); }
        /// <summary>
        /// Create and a failed Load both give an object set up here, so Name "fresh" marks a
        /// fallback object and Tags is not null right after Create.
        /// </summary>
        public override void Init() { Name = "fresh"; Tags = new List<string>(); }
    }

    [Serializable]
    public class Counter : BinarySerializable
    {
        public int Count { get; set; }
        public object Tag { get; set; }
        /// <summary>
        /// Count -1 marks an object that came from Init instead of from a file.
        /// </summary>
        public override void Init() { Count = -1; }
    }

    [Serializable, DataContract]
    public class Point3 { [DataMember] public int X { get; set; } [DataMember] public string Name { get; set; } }

    public sealed class TempDir : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives each test its own folder; Dispose deletes it with all its
        /// files.
        /// </summary>
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public TempDir() { Directory.CreateDirectory(Path); }
        public string File(string name) { return System.IO.Path.Combine(Path, name); }
        public void Dispose() { Directory.Delete(Path, true); }
    }

    public class PersistenceTests
    {
        private static List<Exceptions.Exception> CatchErrors(Action action)
        {
            var caught = new List<Exceptions.Exception>();
            Action<object, Exceptions.Exception> handler = (s, e) => caught.Add(e);
            ExceptionHandler.Exceptions += handler;
            // Unsubscribing in finally stops the static event from adding to this list after the
            // action, even when the action throws.
            try { action(); } finally { ExceptionHandler.Exceptions -= handler; }
            return caught;
        }

        [Fact]
        public void Xml_SaveAndLoad_RoundTripsExtraTypes()
        {
            using (var dir = new TempDir())
            {
                var m = XmlSerializable.Create<Machine>();
                m.Name = "pump";
                m.Tags.Add("a");
                m.Payload = new Part { Label = "valve" };
                m.Save(dir.File("m.xml"));

                var loaded = XmlSerializable.Load<Machine>(dir.File("m.xml"));
                Assert.Equal("pump", loaded.Name);
                Assert.Equal(new[] { "a" }, loaded.Tags);
                Assert.Equal("valve", Assert.IsType<Part>(loaded.Payload).Label);
            }
        }

        [Fact]
        public void Xml_MissingOrBrokenFile_GivesInitializedObjectAndReportsError()
        {
            using (var dir = new TempDir())
            {
                Machine missing = null;
                var errors = CatchErrors(() => missing = XmlSerializable.Load<Machine>(dir.File("none.xml")));
                Assert.Equal("fresh", missing.Name);
                // A missing file is reported once, wrapping the FileNotFoundException.
                Assert.IsType<FileNotFoundException>(Assert.Single(errors).InnerException);

                // Truncated XML cannot be parsed, so Load reports "Load Xml" and returns the Init
                // object.
                File.WriteAllText(dir.File("bad.xml"), "<Machine><Name>x</Na");
                Machine broken = null;
                errors = CatchErrors(() => broken = XmlSerializable.Load<Machine>(dir.File("bad.xml")));
                Assert.Equal("fresh", broken.Name);
                Assert.Equal("Load Xml", Assert.Single(errors).Info);
            }
        }

        [Fact]
        public void Binary_SaveAndLoad_RoundTrips_AndMissingFileGivesInitializedObject()
        {
            using (var dir = new TempDir())
            {
                new Counter { Count = 42 }.Save(dir.File("c.bin"));
                Assert.Equal(42, BinarySerializable.Load<Counter>(dir.File("c.bin")).Count);

                Counter missing = null;
                var errors = CatchErrors(() => missing = BinarySerializable.Load<Counter>(dir.File("none.bin")));
                Assert.Equal(-1, missing.Count);
                Assert.Equal("Load Binary", Assert.Single(errors).Info);
            }
        }

        [Fact]
        public void SaveThatFailsPartway_KeepsTheOldFile_AndReportsTheError()
        {
            using (var dir = new TempDir())
            {
                new Counter { Count = 42 }.Save(dir.File("c.bin"));
                // Part is not marked Serializable, so binary serialization fails partway; the file
                // from the first save must still load with 42.
                var errors = CatchErrors(() => new Counter { Count = 7, Tag = new Part() }.Save(dir.File("c.bin")));
                Assert.Equal("Save Binary", Assert.Single(errors).Info);
                Assert.Equal(42, BinarySerializable.Load<Counter>(dir.File("c.bin")).Count);

                var m = XmlSerializable.Create<Machine>();
                m.Tags.Add("a");
                m.Save(dir.File("m.xml"));
                m.Payload = new Point3();
                // Point3 is not among Machine's extra XML types, so this save fails and the file
                // keeps the earlier Tags.
                errors = CatchErrors(() => m.Save(dir.File("m.xml")));
                Assert.Equal("Save Xml", Assert.Single(errors).Info);
                Assert.Equal(new[] { "a" }, XmlSerializable.Load<Machine>(dir.File("m.xml")).Tags);
            }
        }

        /// <summary>
        /// Expected lengths, with no byte-order mark: ASCII "Hi" is 2; "Hé" is 3 in UTF-8 (é takes
        /// two bytes), 6 in UTF-7 ("H" plus "+AOk-"), 8 in UTF-32 and 4 in both UTF-16 byte orders.
        /// </summary>
        [Theory]
        [InlineData(SerializationMode.ASCII, 2)]
        [InlineData(SerializationMode.UTF8, 3)]
        [InlineData(SerializationMode.UTF7, 6)]
        [InlineData(SerializationMode.UTF32, 8)]
        [InlineData(SerializationMode.Unicode, 4)]
        [InlineData(SerializationMode.BigEndianUnicode, 4)]
        public void Serializer_TextModes_EncodeToStringAndBack(SerializationMode mode, int length)
        {
            var ser = new Serializer();
            var ms = new MemoryStream();
            ser.Serialize(ms, mode == SerializationMode.ASCII ? "Hi" : "Hé", mode, null);
            Assert.Equal(length, ms.Length);
            Assert.Equal(mode == SerializationMode.ASCII ? "Hi" : "Hé", ser.Deserialize(ms.ToArray(), mode, null));
        }

        [Theory]
        [InlineData(SerializationMode.Binary)]
        [InlineData(SerializationMode.XML)]
        [InlineData(SerializationMode.DataContractXML)]
        [InlineData(SerializationMode.Json)]
        public void Serializer_ObjectModes_RoundTrip(SerializationMode mode)
        {
            var ser = new Serializer();
            var ms = new MemoryStream();
            ser.Serialize(ms, new Point3 { X = 7, Name = "p" }, mode, typeof(Point3));
            var back = Assert.IsType<Point3>(ser.Deserialize(ms.ToArray(), mode, typeof(Point3)));
            Assert.Equal(7, back.X);
            Assert.Equal("p", back.Name);
        }

        [Fact]
        public void Serializer_NoneMode_PassesBytesUnchanged()
        {
            var ser = new Serializer();
            var ms = new MemoryStream();
            // None writes a byte array as it is, and Deserialize gives the same bytes back, 250
            // included.
            ser.Serialize(ms, new byte[] { 1, 2, 250 }, SerializationMode.None, null);
            Assert.Equal(new byte[] { 1, 2, 250 }, ms.ToArray());
            Assert.Equal(new byte[] { 1, 2, 250 }, ser.Deserialize(ms.ToArray(), SerializationMode.None, null));
        }

        [Fact]
        public void Localization_AddRemoveDictionaryAndSaveLoad()
        {
            using (var dir = new TempDir())
            {
                var loc = new Localization();
                loc.Add("yes", "ja");
                loc.Add("no", "nein");
                // Adding "no" twice and removing it once leaves no "no" entry.
                loc.Add("no", "nee");
                loc.Remove("no");
                loc.Add("stop", "halt");
                Assert.Equal(new Dictionary<string, string> { { "yes", "ja" }, { "stop", "halt" } }, loc.Dictionary);

                loc.Save(dir.File("de.xml"));
                var back = Localization.Load(dir.File("de.xml"));
                Assert.Equal(loc.Dictionary, back.Dictionary);
                // After loading, entries enumerate in the order they were added.
                Assert.Equal(new[] { "yes", "stop" }, back.Select(e => e.Key));

                var ms = new MemoryStream();
                new Serializer().SerializeDataBinary(ms, loc);
                // Writing left the position at the end, where reading would find nothing.
                ms.Position = 0;
                Assert.Equal(loc.Dictionary, ((Localization)new Serializer().DeserializeDataBinary(ms)).Dictionary);
            }
        }
    }
}
