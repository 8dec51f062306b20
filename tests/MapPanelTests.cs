using System;
using System.Windows.Forms;
using ValteNex.Windows.Forms;
using Xunit;

namespace ValteNex.Tests
{
	public class MapPanelTests
	{
		[Fact]
		public void ConnectionRulesAndRoots()
		{
			MapPanel panel = new MapPanel();
			Control a = new Control(), b = new Control(), c = new Control(), d = new Control();
			panel.Controls.AddRange(new Control[] { a, b, c, d });
			int parentEvents = 0;
			panel.MultipleParentDetected += delegate { parentEvents++; };
			panel.Connect(a, b);
			panel.Connect(b, c);
			panel.Connect(b, a);
			panel.Connect(a, a);
			Assert.Equal(MapPanelMappingType.Default, panel.GetMappingType(b, c));
			Assert.Equal(MapPanelMappingType.None, panel.GetMappingType(b, a));
			Assert.Equal(new object[] { a, d }, panel.Roots);

			panel.AllowMultipleParents = false;
			panel.Connect(d, c);
			Assert.Equal(MapPanelMappingType.None, panel.GetMappingType(d, c));
			Assert.Equal(1, parentEvents);
			panel.AllowMultipleParents = true;
			panel.AllowMultipleDirectOrIndirectRefences = false;
			panel.Connect(a, c);
			Assert.Equal(MapPanelMappingType.None, panel.GetMappingType(a, c));
			panel.Connect(d, c);
			Assert.Equal(MapPanelMappingType.MulitpleReference, panel.GetMappingType(d, c));

			panel.AllowCircleRefences = false;
			panel.Connect(c, a);
			Assert.Equal(MapPanelMappingType.None, panel.GetMappingType(c, a));
			panel.AllowCircleRefences = true;
			panel.Connect(c, a);
			Assert.Equal(MapPanelMappingType.StartOfCircelReference, panel.GetMappingType(c, a));
			Assert.Equal(new object[] { d }, panel.Roots);
			Assert.Throws<Exception>(() => panel.Connect(a, new Control()));
		}
	}
}
