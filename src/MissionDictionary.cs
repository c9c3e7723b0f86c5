using System.Collections.Generic;

/// <summary>
/// Open missions keyed by mission id.
/// </summary>
public class MissionDictionary : Dictionary<int, MissionInfo> {
}
