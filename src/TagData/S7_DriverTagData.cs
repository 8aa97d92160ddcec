using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.Drivers.SIES7TCP.TagData.Controls;

namespace BradeVel.Drivers.SIES7TCP.TagData
{
	/// <summary>
	/// The tag-data helper the host asks for: it makes this driver's tag file, tag editor and filter
	/// panel.
	/// </summary>
	public class S7_DriverTagData : DriverTagData
	{
		private ISeriesInformation m_iS7Series;

		public S7_DriverTagData(uint plcCode, bool useUnicode, IDriverProperty driverProperty, ISeriesInformation iS7Series)
			: base(plcCode, useUnicode, driverProperty)
		{
			m_iS7Series = iS7Series;
		}

		public override TagFile NewTagFile()
		{
			return new S7_TagFile(UseUnicode, m_iS7Series);
		}

		public override TagMainInfoControl NewTagMainInfoControl()
		{
			return new S7_TagMainInfoControl(m_iS7Series);
		}

		public override FilterOptionControl NewFilterOptionControl()
		{
			return new S7_FilterOptionControl();
		}
	}
}
