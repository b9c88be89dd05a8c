using System.Collections.Generic;

/// <summary>
/// Tag name to the script and order index where the tag stands, for jumps across scripts.
/// </summary>
public class TagDic : Dictionary<string, Process>
{
}
