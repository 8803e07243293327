/*
 * Stand-ins for outside assets and plug-ins the scripts name: the UniStorm weather system (only its
 * forecast number), the Sun Shafts image effect (switched on and off, draws nothing), and one small
 * type each for the Google Play Games, CnControls and social platform namespaces so that their
 * using lines resolve; they hold no logic.
 */
using UnityEngine;

public class UniStormWeatherSystem_C : MonoBehaviour {
	public int weatherForecaster;
}

namespace UnityStandardAssets.ImageEffects {
	public class SunShafts : MonoBehaviour {
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform {
	}
}

namespace CnControls {
	public class CnInputManager {
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
	}
}
