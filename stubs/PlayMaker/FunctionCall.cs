// Stand-in for PlayMaker (HutongGames.PlayMaker): FunctionCall, a method name with one typed parameter chosen by ParameterType.
using System;

namespace HutongGames.PlayMaker {
	[Serializable]
	public class FunctionCall {
		public string FunctionName = "";
		public string ParameterType = "None";
		public FsmBool BoolParameter;
		public FsmFloat FloatParameter;
		public FsmInt IntParameter;
		public FsmString StringParameter;
		public FsmVector2 Vector2Parameter;
		public FsmVector3 Vector3Parameter;
		public FsmRect RectParamater;
		public FsmQuaternion QuaternionParameter;
		public FsmColor ColorParameter;
		public FsmGameObject GameObjectParameter;
		public FsmMaterial MaterialParameter;
		public FsmTexture TextureParameter;
		public FsmObject ObjectParameter;
	}
}
