/*
 * Tree node for a scenario. Each entry holds a string, an optional Unity object, and a child list
 * that is created on the first add. The editing methods act on children by index. ToText flattens
 * the tree into tab-separated lines, one per entry, with depth expressed by indentation tabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beldero.Utils;
using UnityEngine;


public class ScenarioEntry
{
	/// <summary>
	/// Reports 0 while no child list has been created yet.
	/// </summary>
	public int subentries_count { get { return subentries != null ? subentries.Count : 0; } }

	public UnityEngine.Object obj_data;
	public string val_data = string.Empty;
	public bool show_subentries = false;
	public List<ScenarioEntry> subentries;

	
	
	public ScenarioEntry(string val_data = "")
	{
		this.val_data = val_data;
	}

	public ScenarioEntry(UnityEngine.Object obj_data)
	{
		this.obj_data = obj_data;
	}

	/// <summary>
	/// Recursively copies the children into new entries, shares the same obj_data reference, and
	/// leaves show_subentries at false.
	/// </summary>
	public ScenarioEntry(ScenarioEntry template)
	{
		this.val_data = template.val_data;
		this.obj_data = template.obj_data;
		if (template.subentries != null)
		{
			this.subentries = new List<ScenarioEntry>();
			for (int k = 0; k < template.subentries.Count; k++)
			{
				subentries.Add(new ScenarioEntry(template.subentries[k]));
			}
		}
	}


	
	public void Add(string val_data)
	{
		if (subentries == null) subentries = new List<ScenarioEntry>();
		subentries.Add(new ScenarioEntry(val_data));
	}

	public void Add(UnityEngine.Object obj_data)
	{
		if (subentries == null) subentries = new List<ScenarioEntry>();
		subentries.Add(new ScenarioEntry(obj_data));
	}

	public void Duplicate(int i)
	{
        if (subentries == null) subentries = new List<ScenarioEntry>();
        // The copy is placed directly after the original, at index i + 1.
        subentries.Insert(i+1, new ScenarioEntry(subentries[i]));
	}

	public void Remove(int i)
	{
		if (subentries == null) return;
		subentries.RemoveAt(i);
	}

	public void MoveUp(int i)
	{
		if (subentries == null) return;
		// The first child cannot move up.
		if (i < 1) return;
		var se = subentries[i];
		subentries.RemoveAt(i);
		subentries.Insert(i - 1, se);
	}
	public void MoveDown(int i)
	{
		if (subentries == null) return;
		// The last child cannot move down; with 3 children, i of 2 returns here.
		if (i > subentries.Count - 2) return;
		var se = subentries[i];
		subentries.RemoveAt(i);
		subentries.Insert(i + 1, se);
	}

	/// <summary>
	/// With ignore_level_0 set, this entry gets no line of its own and its children start
	/// unindented. For example, root "A" with child "B" produces object columns plus "\tA", then
	/// object columns plus "\t\tB".
	/// </summary>
	public string ToText(bool ignore_level_0 = false)
	{
		List<string> lines = new List<string>();
        ToText(lines, string.Empty, ignore_level_0);

        return string.Join(System.Environment.NewLine, lines.ToArray());
    }

    private void ToText(List<string> lines, string indentation, bool ignore_level_0)
    {
        if (!ignore_level_0)
        {
            // Each line holds three object columns, a tab, the depth indentation, and the escaped
            // value.
            lines.Add(ObjDataToText() + "\t" + indentation + TableProcssorEscape(val_data));
            indentation = indentation + "\t";
        }

        if (subentries == null) return;

        for (int k = 0; k < subentries.Count; k++)
        {
            subentries[k].ToText(lines, indentation, ignore_level_0: false);
        }
	}

    private string ObjDataToText()
    {
        
        // Two tabs stand for three empty columns, keeping the column count the same as for lines
        // that have an object.
        if (obj_data == null) return "\t\t";

        var type_name = obj_data.GetType().Name;

        string type_postfix = string.Empty;
        string name = obj_data.name;
        string path = string.Empty;
        GameObject go = obj_data as GameObject;
        if (go != null)
        {
            path = FileUtils.StripFilename( ObjectUtils.HierarchyPath(go.transform));
            // Only GameObjects get a path and a hash suffix, which tells apart objects that share
            // a type and name.
            type_postfix = "#" + obj_data.GetHashCode();
        }
        if (string.IsNullOrEmpty(path) && path == null) path = string.Empty;

        var col1 = TableProcssorEscape(type_name + type_postfix);
        var col2 = TableProcssorEscape(path);
        var col3 = TableProcssorEscape(name);

        return col1 + "\t" + col2 + "\t" + col3;
    }

    /// <summary>
    /// Quoted-field escaping: text containing a quote or a line break is wrapped in quotes with
    /// inner quotes doubled, so say "hi" becomes "say ""hi""". Tabs are left as they are.
    /// </summary>
    private string TableProcssorEscape(string text)
    {
        if (text.Contains("\"") ||
            text.Contains("\r") ||
            text.Contains("\n"))
        {
            text =  "\"" + text.Replace("\"","\"\"") + "\"";
        }

        return text;
    }

}
