// Stand-in for the Branch SDK for Unity: the session starts; views and events are printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Branch
{
    public static void initSession() => Debug.Log("Branch: session started");

    public static void registerView(BranchUniversalObject universalObject) => Debug.Log("Branch.registerView " + universalObject.ToJsonString());

    public static void sendEvent(BranchEvent branchEvent) => Debug.Log("Branch.sendEvent " + branchEvent.name);
}

public class BranchUniversalObject
{
    public string canonicalIdentifier;
    public string title;
    public string contentDescription;
    public int contentIndexMode;
    public BranchContentMetadata metadata = new BranchContentMetadata();

    /// <summary>
    /// Values are pasted in as they are, with no escaping of quotes or backslashes, unlike the
    /// SDK's JSON serializer, so a quote inside a title breaks the JSON.
    /// </summary>
    public string ToJsonString() =>
        "{\"canonicalIdentifier\":\"" + canonicalIdentifier + "\",\"title\":\"" + title + "\",\"contentDescription\":\"" + contentDescription +
        "\",\"contentIndexMode\":" + contentIndexMode + ",\"metadata\":" + metadata.ToJsonString() + "}";
}

public class BranchContentMetadata
{
    readonly Dictionary<string, string> custom = new Dictionary<string, string>();

    public void AddCustomMetadata(string key, string value) => custom[key] = value;

    internal string ToJsonString() => "{" + string.Join(",", custom.Select(p => "\"" + p.Key + "\":\"" + p.Value + "\"")) + "}";
}

public class BranchLinkProperties
{
    public Dictionary<string, string> controlParams = new Dictionary<string, string>();

    public string ToJsonString() => "{\"controlParams\":{" + string.Join(",", controlParams.Select(p => "\"" + p.Key + "\":\"" + p.Value + "\"")) + "}}";
}

public class BranchEvent
{
    internal readonly string name;

    public BranchEvent(string customEventName) => name = customEventName;
}
