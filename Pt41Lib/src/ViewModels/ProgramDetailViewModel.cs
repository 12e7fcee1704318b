/*
 * Lists the sensor zones within the connected count that can be shown or offered as copy targets,
 * with the program being edited left out of the targets.
 */
using SharedProjectQuamemex.SharedConstants;
using System.Collections.Generic;
using System.Linq;
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;

namespace Pt41Lib.ViewModels
{
	public class ProgramDetailViewModel : ViewModelBase
	{
		public ProgramDetailViewModel()
		{
		}

		public List<string> GetZonesNamesToCopyTo()
		{
			//prvne získám kand, kam bude mozne kopirovat

			return GetPossibleZonesToBeCopyTo().Select(x=>x.Name).ToList();
		}

		List<ZoneModel> GetPossibleZonesToBeCopyTo()
		{
			var possible = GetPossibleZonesToBeDisplayed();

			// List.Remove drops only the first matching item and does nothing if the edited
			// program is not in the list.
			possible.Remove(CurrentApp.AppData.SelectedProgramForEditing);

			return possible;
		}

		public List<ZoneModel> GetPossibleZonesToBeDisplayed()
		{
			// Unlike the main page's version, this one keeps the selected program id in the list.
			return Data.Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll().Where(x => x.ConnectedDevType == Pt41Lib.AppSpecificClases.ConnectedDeviceType.Sensor && x.Id <= Data.Pt41Config.Instance.ConnectedZonesCount).ToList();
		}

	}
}
