/*
 * Component holding a scenario's unserialized root entry and three display flags.
 */
using UnityEngine;
using System;

/// <summary>
/// Сценарий.
/// </summary>
public class Scenario : MonoBehaviour
{
	[NonSerialized]
	public ScenarioEntry root_entry;
	public bool compact_view = false;
	public bool advanced_view = false;
	public bool multiline = false;
}
