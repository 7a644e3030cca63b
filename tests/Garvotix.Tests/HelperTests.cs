/*
 * Tests small helpers one at a time: change notification in ObservableObject and EntityBase, an
 * encoding-aware string writer for XML, a JSON contract resolver, signature formatting in
 * ByteStreamSettings, the serial TaskQueue and enum listing in EnumerationManager. Order and Gauge
 * only open protected members of their bases to the tests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Garvotix.Serializing;
using Newtonsoft.Json;
using Xunit;

namespace Garvotix.Tests
{
    /// <summary>
    /// Apple carries a description and Hidden is not browsable, so GetValues meets both special
    /// cases beside the plain members.
    /// </summary>
    public enum Fruit
    {
        [Description("Green apple")] Apple,
        Pear,
        [Browsable(false)] Hidden,
        Plum
    }

    public class Order : EntityBase
    {
        private int _amount;
        /// <summary>
        /// The setter passes the old and new value so the extended event can report them; Touch
        /// below raises the same property without values.
        /// </summary>
        public int Amount { get { return _amount; } set { int old = _amount; _amount = value; Notify("Amount", old, value); } }
        public void Touch() { Notify("Amount"); }
    }

    public class Gauge : ObservableObject
    {
        public int Level { get; set; }
        public void RaiseInOtherContext(string name) { OnPropertyChangedDifferentContext(name); }
    }

    public class HelperTests
    {
        [Fact]
        public void ObservableObject_RaisesPropertyChanged()
        {
            var gauge = new Gauge();
            var names = new List<string>();
            gauge.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            gauge.RaisePropertyChanged("Level");
            Assert.Equal(new[] { "Level" }, names);
        }

        [Fact]
        public void ObservableObject_DifferentContext_ReachesHandlersFromAWorkerThread()
        {
            var gauge = new Gauge();
            var raised = new System.Threading.ManualResetEventSlim();
            gauge.PropertyChanged += (s, e) => { if (e.PropertyName == "Level") raised.Set(); };
            // The event is raised on a real worker thread; the handler may run later on another
            // context, so the check waits up to two seconds for it instead of expecting it to have
            // run by Join.
            var worker = new System.Threading.Thread(() => gauge.RaiseInOtherContext("Level"));
            worker.Start();
            worker.Join();
            Assert.True(raised.Wait(TimeSpan.FromSeconds(2)), "the handler never ran");
        }

        [Fact]
        public void StringWriterEncoded_NamesItsEncodingInXmlDeclaration()
        {
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(new StringWriterEncoded(sb, Encoding.UTF8)))
                writer.WriteElementString("a", "b");
            // XmlWriter writes the encoding its TextWriter reports, so this shows the writer
            // reports UTF-8 rather than the UTF-16 a plain StringWriter gives.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", sb.ToString());
        }

        [Fact]
        public void LowerCaseContractResolver_LowersJsonPropertyNames()
        {
            string json = JsonConvert.SerializeObject(new { FirstName = "Ada" }, new JsonSerializerSettings() { ContractResolver = new LowerCaseContractResolver() });
            Assert.Equal("{\"firstname\":\"Ada\"}", json);
        }

        [Fact]
        public void ByteStreamSettings_ListsSignatureBytes()
        {
            Assert.Equal("99 66 99", new ByteStreamSettings().ToString());
            Assert.Equal("", new ByteStreamSettings() { Signature = new byte[0] }.ToString());
        }

        [Fact]
        public async Task TaskQueue_RunsOneAtATime_AndGoesOnAfterAFault()
        {
            var queue = new TaskQueue();
            var order = new List<string>();
            var gate = new TaskCompletionSource<bool>();
            Task<int> first = queue.Enqueue(async () => { order.Add("first start"); await gate.Task; order.Add("first end"); return 1; });
            Task failing = queue.Enqueue(() => { order.Add("failing"); return Task.FromException(new InvalidOperationException()); });
            Task<int> last = queue.Enqueue(() => { order.Add("last"); return Task.FromResult(3); });

            // The first job is held on the gate, so only its start is recorded: the other two jobs
            // have not begun, which shows they wait their turn.
            Assert.Equal(new[] { "first start" }, order);
            gate.SetResult(true);
            Assert.Equal(1, await first);
            // The failing job's exception comes out of its own task, and the job after it still
            // runs.
            await Assert.ThrowsAsync<InvalidOperationException>(() => failing);
            Assert.Equal(3, await last);
            Assert.Equal(new[] { "first start", "first end", "failing", "last" }, order);
        }

        [Fact]
        public void EnumerationManager_GivesDescriptionsOrValues_WithoutHiddenOnes()
        {
            Assert.Equal(new object[] { "Green apple", Fruit.Pear, Fruit.Plum }, EnumerationManager.GetValues(typeof(Fruit)));
        }

        [Fact]
        public void EntityBase_RaisesExtendedThenSimpleChange_WithOldAndNewValues()
        {
            var order = new Order();
            var events = new List<string>();
            order.ExtendedPropertyChanged += (s, e, o, n) => events.Add("extended " + e.PropertyName + " " + o + ">" + n);
            order.PropertyChanged += (s, e) => events.Add("simple " + e.PropertyName);
            order.Amount = 5;
            order.Touch();
            // Touch passes no values, so old and new join as empty text, giving "extended Amount
            // >"; every change raises the extended event before the simple one.
            Assert.Equal(new[] { "extended Amount 0>5", "simple Amount", "extended Amount >", "simple Amount" }, events);
            Assert.Equal("", order.Error);
            Assert.Equal("", order["Amount"]);
        }
    }
}
