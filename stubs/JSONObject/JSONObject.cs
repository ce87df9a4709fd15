// Stand-in for JSONObject: a parsed JSON value (type, fields by key, bool/string/integer reads) over Newtonsoft.Json.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	readonly JToken token;

	public JSONObject(string str) : this(Parse(str)) {
	}

	JSONObject(JToken token) {
		this.token = token;
	}

	static JToken Parse(string str) {
		try {
			using (var reader = new JsonTextReader(new StringReader(str)) { DateParseHandling = DateParseHandling.None }) {
				return JToken.ReadFrom(reader);
			}
		} catch (JsonException) {
			return null;
		}
	}

	public Type type {
		get {
			switch (token == null ? JTokenType.Null : token.Type) {
				case JTokenType.String: return Type.STRING;
				case JTokenType.Integer:
				case JTokenType.Float: return Type.NUMBER;
				case JTokenType.Object: return Type.OBJECT;
				case JTokenType.Array: return Type.ARRAY;
				case JTokenType.Boolean: return Type.BOOL;
				default: return Type.NULL;
			}
		}
	}

	public JSONObject this[string key] {
		get { return token is JObject obj && obj.TryGetValue(key, out JToken value) ? new JSONObject(value) : null; }
	}

	public bool IsBool { get { return type == Type.BOOL; } }
	public bool IsString { get { return type == Type.STRING; } }
	public bool IsNumber { get { return type == Type.NUMBER; } }

	/// <summary>
	/// b and i cast the token, so they throw when the value has another type or failed to parse.
	/// The library's JSONObject keeps them as fields that hold defaults instead.
	/// </summary>
	public bool b { get { return (bool)token; } }
	public string str { get { return (string)token; } }
	public long i { get { return (long)token; } }
}
