/*
 * Gives the tag edit dialog an S7_EditTagControl built with the series information passed to the
 * constructor, so this driver's address fields replace the base control.
 */
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.SIES7TCP.TagData.Controls;

namespace BradeVel.Drivers.SIES7TCP.TagData.Form
{
	/// <summary>The tag edit dialog, with this driver's address fields.</summary>
	public class S7_EditTagForm : EditTagForm
	{
		private ISeriesInformation m_iS7Series;

		public S7_EditTagForm(ISeriesInformation iS7Series)
		{
			m_iS7Series = iS7Series;
		}

		protected override EditTagControl NewEditTagControl()
		{
			return new S7_EditTagControl(m_iS7Series);
		}
	}
}
