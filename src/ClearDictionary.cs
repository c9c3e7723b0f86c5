using System.Collections.Generic;

/// <summary>
/// Cleared missions keyed by their position in the getUser reply.
/// </summary>
public class ClearDictionary : Dictionary<int, ClearInfo> {
}
