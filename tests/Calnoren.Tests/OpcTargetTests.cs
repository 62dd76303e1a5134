/*
 * Records one second of AD channel 0 at 100 Hz into an OPC target built from a DA, UA or Xi
 * channel map, then checks what the server received. Record wraps the map in CreateTargetOPC,
 * configures, records, stops and disposes the target. AssertLatestValuesAtUpdateRate checks the
 * last scaled write against the sine at the last burst and the spacing of writes against the
 * update period. Before recording, each test also checks a map error message: an unconnected
 * client, a read-only item, or an item already in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Calnoren.MAIExtensions.DAQ;
using Opc.Stub;
using Opc.Ua.Stub;
using Xi.Client.ApiClasses;
using Xi.Client.Base.API;
using Xi.Common.Support;
using Xi.Contracts.Data;
using Xunit;

namespace Calnoren.Tests
{
    // The OPC target hands each mapped channel's latest value to the stand-in servers at the
    // map's update rate (DA, UA and Xi maps)
    [Collection("Device")]
    public class OpcTargetTests : IDisposable
    {
        const double SampleRate = 100;
        const uint UpdateRate = 100;
        /// <summary>
        /// 1000 ms at 100 ms per update gives 10 expected updates.
        /// </summary>
        const int RecordMs = 1000, Updates = RecordMs / (int)UpdateRate;

        readonly MAIDevice m_Device = MAI.GetDeviceByIndex(0);
        readonly MAIMeasurementChannelAD m_Channel;

        public OpcTargetTests()
        {
            // Created per test in the constructor; Dispose deletes it along with the target.
            m_Channel = m_Device.ADChannels.get_Item(0).CreateMeasurementChannel(OversamplingMode.Disabled, GainFactor.Disabled, true);
        }

        public void Dispose()
        {
            m_Device.ADChannels.DataSink.Target = null;
            m_Device.ADChannels.DeleteMeasurementChannels();
        }

        void Record(MAIDataSinkChannelMapOPCBase map)
        {
            IDataSinkTarget target = MAIDataSinkTarget.CreateTargetOPC(map);
            m_Device.ADChannels.SetSampleRate(SampleRate);
            m_Device.ConfigMeasure(target, null);
            m_Device.StartRecording();
            Thread.Sleep(RecordMs);
            m_Device.StopMeasure();
            target.Dispose();
        }

        // The last scaled value is channel 0's last sample (the stand-in card gives a 1 Hz sine of
        // 1 V); the writes come once an update period, not once a burst (the last one at the stop).
        void AssertLatestValuesAtUpdateRate(IList<DateTime> scaledTimes, object lastScaled, IList<object> raw)
        {
            // Burst k is sampled at k/100 s, so the last burst, BurstCount - 1, gives
            // sin(2π(BurstCount - 1)/100); for example, 101 bursts give sin(2π) = 0.
            double expected = Math.Sin(2 * Math.PI * (m_Device.ADChannels.DataSink.BurstCount - 1) / SampleRate);
            Assert.InRange((double)lastScaled, expected - 0.01, expected + 0.01);
            // Between 5 and 12 writes: half of the 10 update periods, up to two more for the final
            // write at the stop.
            Assert.InRange(scaledTimes.Count, Updates / 2, Updates + 2);
            // Gaps between consecutive writes must be at least 50 ms. Take(Count - 2) drops the
            // last gap because the stop write may follow sooner.
            Assert.True(scaledTimes.Zip(scaledTimes.Skip(1), (a, b) => (b - a).TotalMilliseconds).Take(scaledTimes.Count - 2).Min() >= UpdateRate / 2);
            Assert.NotEmpty(raw);
            Assert.All(raw, v => Assert.IsType<int>(v));
        }

        [Fact]
        public void DaMapWritesLatestValuesToItemsOfConnectedServer()
        {
            // A new GUID per run gives each test its own server at its own URL.
            string url = "opcda://localhost/StandIn.DA." + Guid.NewGuid().ToString("N");
            DaStandInServer server = DaStandInServer.At(url);
            server.AddItem("Card/AD0/Scaled", typeof(double), true);
            server.AddItem("Card/AD0/Raw", typeof(int), true);
            // Added as not writable so that the map must reject it.
            server.AddItem("Card/Status", typeof(int), false);
            Opc.Da.Server client = new Opc.Da.Server(new OpcCom.Factory(true), new Opc.URL(url));

            // Building the map before Connect throws with this exact message.
            Exception notConnected = Assert.ThrowsAny<Exception>(() => new MAIDataSinkChannelMapOPCNET20(client, UpdateRate));
            Assert.Equal("Server is not connected !", notConnected.Message);

            client.Connect(new Opc.URL(url), new Opc.ConnectData(null));
            MAIDataSinkChannelMapOPCNET20 map = new MAIDataSinkChannelMapOPCNET20(client, UpdateRate);
            // Only the writable items are offered, so Card/Status is left out.
            Assert.Equal(new[] { "Card/AD0/Raw", "Card/AD0/Scaled" }, map.GetWritableNodeNames().OrderBy(n => n));
            Exception readOnly = Assert.ThrowsAny<Exception>(() => map.AddTargetForChannel(m_Channel, "Card/Status", null));
            Assert.Equal("Card/Status is not a writeable Tag.", readOnly.Message);
            map.AddTargetForChannel(m_Channel, "Card/AD0/Scaled", "Card/AD0/Raw");
            Record(map);

            IList<Opc.Stub.WrittenValue> scaled = server.GetWrites("Card/AD0/Scaled");
            AssertLatestValuesAtUpdateRate(scaled.Select(w => w.Time).ToList(), scaled.Last().Value, server.GetWrites("Card/AD0/Raw").Select(w => w.Value).ToList());
            // The client stays connected after the target is disposed.
            Assert.True(client.IsConnected);
        }

        [Fact]
        public void UaMapWritesLatestValuesToNodes()
        {
            string url = "opc.tcp://localhost:4840/StandIn." + Guid.NewGuid().ToString("N");
            UaStandInServer server = UaStandInServer.At(url);
            Opc.Ua.NodeId scaledNode = new Opc.Ua.NodeId("AD0.Scaled", 2), rawNode = new Opc.Ua.NodeId("AD0.Raw", 2);
            server.AddNode(scaledNode, typeof(double), true);
            server.AddNode(rawNode, typeof(int), true);

            // A null session is rejected in the constructor.
            Assert.Throws<ArgumentNullException>(() => new MAIDataSinkChannelMapOPCUA(null, UpdateRate));
            MAIDataSinkChannelMapOPCUA map = new MAIDataSinkChannelMapOPCUA(new Opc.Ua.Client.Session(url), UpdateRate);
            map.AddTargetForChannel(m_Channel, scaledNode, rawNode);
            // AD0.Raw is already mapped as the channel's raw node, so it cannot also take TTL
            // data.
            Exception inUse = Assert.ThrowsAny<Exception>(() => map.SetTargetChannelForTTLData(new Opc.Ua.NodeId("AD0.Raw", 2)));
            Assert.Equal("AD0.Raw already in use.", inUse.Message);
            Record(map);

            IList<Opc.Stub.WrittenValue> scaled = server.GetWrites(scaledNode);
            AssertLatestValuesAtUpdateRate(scaled.Select(w => w.Time).ToList(), scaled.Last().Value, server.GetWrites(rawNode).Select(w => w.Value).ToList());
        }

        [Fact]
        public void XiMapWritesLatestValuesToDataObjectsThroughWriteEndpoint()
        {
            string url = ServerUrlConfigFile.GetServerUrls().First();
            XiServer server = XiClientClass.ServerList.AddOrFindServer(url);
            server.Connect(0);
            try
            {
                // The endpoint types are WCF's, which this test assembly doesn't reference.
                object endpoint = ((IEnumerable<object>)typeof(IXiEndpointDiscovery).GetProperty("WriteServiceEndpoints").GetValue(server.EndpointDiscovery)).First();
                // Opens the first write endpoint via reflection, passing 0u and TimeSpan.Zero as
                // given.
                typeof(IXiContext).GetMethod("OpenEndpoint").Invoke(server.Context, new[] { endpoint, 0u, TimeSpan.Zero });
                InstanceId scaledId = new InstanceId("Plant/Line1/Temperature"), rawId = new InstanceId("Plant/Line2/Counter");
                MAIDataSinkChannelMapOPCXi map = new MAIDataSinkChannelMapOPCXi(server.Context, UpdateRate);
                map.AddTargetForChannel(m_Channel, scaledId, rawId);
                Exception inUse = Assert.ThrowsAny<Exception>(() => map.SetTargetChannelForTTLData(new InstanceId("Plant/Line2/Counter")));
                Assert.Equal("Plant/Line2/Counter already in use.", inUse.Message);
                // The write log is kept per URL and element and already holds writes from earlier
                // runs, so those are counted now and skipped afterwards.
                int before = Xi.Stub.Server.WrittenValues.Of(url, scaledId.ElementId).Count;
                Record(map);

                IList<Xi.Stub.Server.WrittenValue> scaled = Xi.Stub.Server.WrittenValues.Of(url, scaledId.ElementId).Skip(before).ToList();
                AssertLatestValuesAtUpdateRate(scaled.Select(w => w.Time).ToList(), scaled.Last().Value, Xi.Stub.Server.WrittenValues.Of(url, rawId.ElementId).Select(w => w.Value).ToList());
            }
            finally
            {
                // Disconnects in finally even when an assertion fails.
                server.Disconnect();
            }
        }
    }
}
