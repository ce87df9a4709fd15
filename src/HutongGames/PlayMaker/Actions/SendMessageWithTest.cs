/*
 * Sends a Unity message with one optional argument to a GameObject, but only when the bool Var1 is
 * true; the action finishes on entry either way. DoSendMessage resolves the target and turns the
 * FunctionCall's parameter type name into a boxed value through a lookup table shared by all
 * instances. It then delivers the message with SendMessage, SendMessageUpwards or
 * BroadcastMessage, using the chosen options.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
	[Tooltip("Sends a Message to a Game Object. See Unity docs for SendMessage.")]
	public class SendMessageWithTest : FsmStateAction
	{
		public enum MessageType
		{
			SendMessage,
			SendMessageUpwards,
			BroadcastMessage
		}

		[RequiredField]
		[Tooltip("GameObject that sends the message.")]
		public FsmOwnerDefault gameObject;

		[Tooltip("Where to send the message.\nSee Unity docs.")]
		public SendMessageWithTest.MessageType delivery;

		[Tooltip("Send options.\nSee Unity docs.")]
		public UnityEngine.SendMessageOptions options;

		[Tooltip("Var for compare.")]
		public FsmBool Var1;

		[RequiredField]
		public FunctionCall	functionCall;

		/// <summary>
		/// Built on first use in DoSendMessage and then reused by every instance, since it is
		/// static.
		/// </summary>
		private static Dictionary<string, int> parameterTypeMap;

		public override void Reset()
		{
			gameObject = null;
			delivery = SendMessageWithTest.MessageType.SendMessage;
			options = SendMessageOptions.DontRequireReceiver;
			functionCall = null;
		}

		public override void OnEnter()
		{
			if(Var1.Value)
			DoSendMessage();

			Finish();
		}

		private void DoSendMessage()
		{
			GameObject go = base.Fsm.GetOwnerDefaultTarget(gameObject);
			// A null target ends the send quietly; OnEnter still finishes.
			if (go == null)
			{
				return;
			}
			// Stays null for a null or unknown type name and for "None", so a null argument is
			// passed with the message.
			object obj = null;
			string parameterType = this.functionCall.ParameterType;
			if (parameterType != null)
			{
				Dictionary<string, int> dictionary;
				if ((dictionary = SendMessageWithTest.parameterTypeMap) == null)
				{
					dictionary = new Dictionary<string, int>(14);
					dictionary.Add("None", 0);
					dictionary.Add("bool", 1);
					dictionary.Add("int", 2);
					dictionary.Add("float", 3);
					dictionary.Add("string", 4);
					dictionary.Add("Vector2", 5);
					dictionary.Add("Vector3", 6);
					dictionary.Add("Rect", 7);
					dictionary.Add("GameObject", 8);
					dictionary.Add("Material", 9);
					dictionary.Add("Texture", 10);
					dictionary.Add("Color", 11);
					dictionary.Add("Quaternion", 12);
					dictionary.Add("Object", 13);
					SendMessageWithTest.parameterTypeMap = dictionary;
				}
				int typeIndex;
				// The type name picks the matching typed parameter; for example, "float" maps to 3
				// and boxes FloatParameter.Value. Names not in the table fall through with obj
				// still null.
				if (dictionary.TryGetValue(parameterType, out typeIndex))
				{
					switch (typeIndex)
					{
                        case 0: break;
					case 1:
						obj = this.functionCall.BoolParameter.Value;
						break;
					case 2:
						obj = this.functionCall.IntParameter.Value;
						break;
					case 3:
						obj = this.functionCall.FloatParameter.Value;
						break;
					case 4:
						obj = this.functionCall.StringParameter.Value;
						break;
					case 5:
						obj = this.functionCall.Vector2Parameter.Value;
						break;
					case 6:
						obj = this.functionCall.Vector3Parameter.Value;
						break;
					case 7:
						obj = this.functionCall.RectParamater.Value;
						break;
					case 8:
						obj = this.functionCall.GameObjectParameter.Value;
						break;
					case 9:
						obj = this.functionCall.MaterialParameter.Value;
						break;
					case 10:
						obj = this.functionCall.TextureParameter.Value;
						break;
					case 11:
						obj = this.functionCall.ColorParameter.Value;
						break;
					case 12:
						obj = this.functionCall.QuaternionParameter.Value;
						break;
					case 13:
						obj = this.functionCall.ObjectParameter.Value;
						break;
					}
				}
			}
			// The delivery mode chooses the reach: the target only, the target and its ancestors,
			// or the target and all its children.
			switch (this.delivery)
			{
			case SendMessageWithTest.MessageType.SendMessage:
				// With DontRequireReceiver, which Reset sets, a missing method is not reported as
				// an error.
				go.SendMessage(this.functionCall.FunctionName, obj, this.options);
				break;
			case SendMessageWithTest.MessageType.SendMessageUpwards:
				go.SendMessageUpwards(this.functionCall.FunctionName, obj, this.options);
				break;
			case SendMessageWithTest.MessageType.BroadcastMessage:
				go.BroadcastMessage(this.functionCall.FunctionName, obj, this.options);
				break;
			}
		}
	}
}
