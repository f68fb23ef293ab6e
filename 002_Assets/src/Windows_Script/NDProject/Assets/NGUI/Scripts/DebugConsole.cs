/*
 * Pairs a callback that processes a string with a callback that takes no arguments and prints
 * help.
 */
using UnityEngine;

class CommandInfo
{
	public System.Action<string> processAction;
	public System.Action helpAction;

	public CommandInfo(System.Action<string> processAction, System.Action helpAction)
	{
		this.processAction = processAction;
		this.helpAction = helpAction;
	}
}
