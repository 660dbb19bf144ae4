/*
 * Reads key/value pairs from the GlobalConfig XML into a Hashtable once, on first use of the
 * singleton, and offers static getters that convert the stored text to string, int, float or bool.
 */
using UnityEngine;
using System.Xml;
using System.Collections;

public class GlobalConfig {	
	Hashtable m_configMap = new Hashtable();
	private GlobalConfig() {
		LoadXmlData();
	}
	
	static GlobalConfig instance = null;		 
	
	public static GlobalConfig GetInstance() {
		if( instance == null ) {
			instance = new GlobalConfig();
		}
		return instance;
	}

	public void LoadXmlData() {
        Util.LogTimeStart("XML Start: GlobalConfig");
        XmlDocument xmlDoc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.GlobalConfig, true);
        ParsingXml(xmlDoc);
        xmlDoc.RemoveAll();
        xmlDoc = null;
        Util.LogTimeEnd("XML End: GlobalConfig");
    }

	
	private void ParsingXml(XmlDocument data) {		
		m_configMap.Clear();
		XmlElement root = data.DocumentElement;
		XmlNodeList tableindex = root.ChildNodes;

		foreach (XmlElement table in tableindex) {	
			// Hashtable.Add throws on a repeated key, which stops the load.
			m_configMap.Add(table["key"].InnerText, table["value"].InnerText);			
		}			
	}
	
	// function & method
	private string getConfigByKey(string key)
	{
		// A missing key yields null, since the Hashtable indexer returns null and the as-cast
		// keeps it.
		return m_configMap[key] as string;
	}
	
	public static string GetConfig(string key)
	{
		return GlobalConfig.GetInstance().getConfigByKey(key);
	}

	public static int getInt(string key)
	{
		string value = GlobalConfig.GetConfig(key);
		
		// A missing key gives 0, but text that is not an integer still throws.
		if(value == null) {
			return 0;
		}
		else
			return int.Parse(value);
	}
	
	public static float getFloat(string key)
	{
		string value = GlobalConfig.GetConfig(key);
		// There is no null check here, so a missing key throws; parsing follows the current
		// culture.
		return float.Parse(value);
	}
	
	public static bool getBool(string key)
	{
		string value = GlobalConfig.GetConfig(key);
		if (value != null)
			value = value.ToLower();
		// The comparison ignores case: "TRUE" or "1" give true, while "yes", any other text or a
		// missing key give false.
		return (value != null && (value.Equals("true") || value.Equals("1")));
	}
}
