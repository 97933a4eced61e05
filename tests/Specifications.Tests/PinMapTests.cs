/*
 * Tests that a pin map file yields pins, sites, instruments and connections through the combined
 * loader, including one multiplexed connection that maps to a route per site. A second test checks
 * that a pin name used twice is refused with a message. The sample text covers a digital
 * instrument, a DC power instrument with a channel group, a multiplexer, DUT and system pins, and
 * direct, system and multiplexed connections.
 */
using System.Linq;
using Xunit;

namespace NationalInstruments.Semiconductor.Specifications.Tests
{
    public class PinMapTests
    {
        /// <summary>
        /// Pin A is wired directly per site to channels 0 and 1, Vcc is a system pin on Power1
        /// channel 0, and B reaches Digital1 channel 2 through Mux1 with one route per site.
        /// </summary>
        private const string PinMapText = @"<PinMap xmlns=""http://www.ni.com/TestStand/SemiconductorModule/PinMap.xsd"" schemaVersion=""1.1"">
  <Instruments>
    <NIDigitalPatternInstrument name=""Digital1"" numberOfChannels=""32"" group=""Digital"" />
    <NIDCPowerInstrument name=""Power1"" numberOfChannels=""4""><ChannelGroup name=""PowerGroup"" /></NIDCPowerInstrument>
    <Multiplexer name=""Mux1"" />
  </Instruments>
  <Pins><DUTPin name=""A"" /><DUTPin name=""B"" /><SystemPin name=""Vcc"" /></Pins>
  <Sites><Site siteNumber=""0"" /><Site siteNumber=""1"" /></Sites>
  <Connections>
    <Connection pin=""A"" siteNumber=""0"" instrument=""Digital1"" channel=""0"" />
    <Connection pin=""A"" siteNumber=""1"" instrument=""Digital1"" channel=""1"" />
    <SystemConnection pin=""Vcc"" instrument=""Power1"" channel=""0"" />
    <MultiplexedConnection instrument=""Digital1"" channel=""2"">
      <MultiplexedDUTPinRoute pin=""B"" siteNumber=""0"" multiplexer=""Mux1"" routeName=""Route0"" />
      <MultiplexedDUTPinRoute pin=""B"" siteNumber=""1"" multiplexer=""Mux1"" routeName=""Route1"" />
    </MultiplexedConnection>
  </Connections>
</PinMap>";

        [Fact]
        public void LoadPinMap_GivesPinsSitesInstrumentsAndConnections()
        {
            var loader = new PinLevelsAndTimingLoader();
            loader.LoadPinMap(TestFiles.Write("pinmap.pinmap", PinMapText));
            var pinMap = loader.GetPinMap();

            // Pins, sites and instruments come back in the order the file lists them.
            Assert.Equal(new[] { "A", "B", "Vcc" }, pinMap.GetPins.Select(pin => pin.Name));
            // Vcc is declared as SystemPin, so its pin object has that type.
            Assert.IsType<SystemPin>(pinMap.NameToPin["Vcc"]);
            Assert.Equal(new[] { 0, 1 }, pinMap.GetSites);
            Assert.Equal(new[] { "Digital1", "Power1", "Mux1" }, pinMap.GetInstruments.Select(instrument => instrument.Name));
            // The lookup uses "mux1" while the file declares "Mux1", so the test expects
            // instrument names to match regardless of case.
            Assert.Equal("NIGenericMultiplexer", ((IMultiplexer)pinMap.NameToInstrument["mux1"]).MultiplexerTypeId);

            // The multiplexed connection gives one connection per route: B on site 1 maps to
            // instrument channel "2" through route "Route1".
            var routeToB = pinMap.GetPinConnections.Single(connection => connection.Pin.Name == "B" && connection.SiteNumber == 1);
            Assert.Equal("Digital1", routeToB.Instrument.Name);
            Assert.Equal("2", routeToB.Channel);
            Assert.Equal("Mux1", routeToB.Multiplexer.Name);
            Assert.Equal("Route1", routeToB.RouteName);
            // The system connection is listed under Power1 in InstrumentToConnections.
            Assert.Equal("Power1", pinMap.InstrumentToConnections["Power1"].Single().Instrument.Name);

            // The names are sorted before comparing, so this check makes no assumption about
            // order.
            Assert.Equal(new[] { "A", "B", "Vcc" }, pinMap.PinsConnectedToInstrumentsOfType<IInstrument>().Select(pin => pin.Name).OrderBy(name => name));
            // With the argument true, the result holds only A and B and leaves out the system pin
            // Vcc.
            Assert.Equal(new[] { "A", "B" }, pinMap.AllPinItemsConnectedToInstrumentsOfType<IInstrument>(true));
        }

        [Fact]
        public void LoadPinMap_RepeatedPinName_FailsWithMessage()
        {
            // Renaming B to A gives the map two pins named A.
            var path = TestFiles.Write("repeated.pinmap", PinMapText.Replace(@"<DUTPin name=""B"" />", @"<DUTPin name=""A"" />"));

            var error = Assert.ThrowsAny<System.InvalidOperationException>(() => new PinMapLoader().LoadPinMap(path));

            Assert.Equal("The name 'A' is used more than once among pins, relays and groups.", error.Message);
        }
    }
}
