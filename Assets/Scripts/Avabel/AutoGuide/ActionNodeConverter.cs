/*
 * Saves and loads guide graphs of action nodes as Rijndael-encrypted, Base64-encoded JSON, then
 * turns the node records into live node objects. Export flattens an ActionNodeSet into
 * dictionaries, serializes them with MiniJSON and encrypts the text. Import runs the reverse chain
 * ImportFromPath → ImportFromEncryptText → ImportFromJson → Import, with each step removing one
 * layer. GenerateNode creates one instance per record by reflection. A second pass fills each
 * instance's fields or properties through ConvertFromParameter, which resolves node-id references
 * and substitutes global parameter placeholders.
 */
#region

using Torrelix.AutoGuide;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Avabel.AutoGuide.ActionNode;
using MiniJSON;
using UnityEngine;

#endregion

namespace Avabel.AutoGuide
{
	public static class ActionNodeConverter
	{
		/// <summary>
		/// Encrypt and Decrypt both use these bytes as key and IV, so changing them makes
		/// previously exported files unreadable.
		/// </summary>
		private static readonly byte[] ENCRYPT_KEY = Encoding.UTF8.GetBytes("SymmetricKey");
		private static readonly byte[] ENCRYPT_VECTOR = ENCRYPT_KEY;

		/// <summary>
		/// Matches placeholders written as $PARAMETER(Name) or ${PARAMETER(Name)}; the GREP pattern
		/// captures the text inside the first pair of parentheses it finds.
		/// </summary>
		public static Regex GLOBAL_PARAMETER_PATTERN = new Regex(@"\$[\{]?PARAMETER\([A-z]+\)[\}]?");
		public static Regex GLOBAL_PARAMETER_PATTERN_GREP = new Regex(@"\((.+?)\)");
		/// <summary>
		/// Doubled braces are literal braces in string.Format, so the name "Level" yields
		/// "${PARAMETER(Level)}".
		/// </summary>
		public static string GLOBAL_PARAMETER_FORMAT = "${{PARAMETER({0})}}";

		/// <summary>
		/// Converts the text to UTF-8, encrypts it in CBC mode with PKCS7 padding, and
		/// Base64-encodes it so it can be stored as text; Decrypt must keep exactly the same
		/// settings.
		/// </summary>
		public static string Encrypt(string text)
		{
			var rijndael = new RijndaelManaged();
			rijndael.Mode = CipherMode.CBC;
			rijndael.Padding = PaddingMode.PKCS7;
			rijndael.KeySize = 128;
			rijndael.BlockSize = 128;
			rijndael.Key = ENCRYPT_KEY;
			rijndael.IV = ENCRYPT_VECTOR;

			var encryptor = rijndael.CreateEncryptor();
			var buffer = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(encryptor.TransformFinalBlock(buffer, 0, buffer.Length));
		}

		/// <summary>
		/// Reverses Encrypt: Base64-decode, decrypt with the same key, IV, mode and padding, then
		/// read the bytes as UTF-8.
		/// </summary>
		public static string Decrypt(string cryptedText)
		{
			var rijndael = new RijndaelManaged();
			rijndael.Mode = CipherMode.CBC;
			rijndael.Padding = PaddingMode.PKCS7;
			rijndael.KeySize = 128;
			rijndael.BlockSize = 128;
			rijndael.Key = ENCRYPT_KEY;
			rijndael.IV = ENCRYPT_VECTOR;

			var buffer = Convert.FromBase64String(cryptedText);
			var decryptor = rijndael.CreateDecryptor();
			var destination = decryptor.TransformFinalBlock(buffer, 0, buffer.Length);
			return Encoding.UTF8.GetString(destination);
		}

		/// <summary>
		/// The keys written here (id, nodeType, posX, posY, parameter, nodeList, firstNodeId,
		/// lastNodeId) are the ones Import looks up, so renaming one side requires renaming the
		/// other.
		/// </summary>
		public static void ExportToPath(string path, ActionNodeSet nodeInfo)
		{
			var serializeObj = new Dictionary<string, object>();
			var nodeList = new List<object>();
			foreach (var node in nodeInfo.NodeList)
			{
				var nodeObj = new Dictionary<string, object>
				{
					{"id", node.Id},
					{"nodeType", node.NodeType},
					{"posX", node.Position.x},
					{"posY", node.Position.y},
					{"parameter", node.Parameter}
				};
				nodeList.Add(nodeObj);
			}

			serializeObj.Add("nodeList", nodeList);
			serializeObj.Add("firstNodeId", nodeInfo.FirstNodeId);
			serializeObj.Add("lastNodeId", nodeInfo.LastNodeId);

			var serializeText = Json.Serialize(serializeObj);
			// The file holds only the encrypted string, which is why ImportFromPath passes its
			// text straight to ImportFromEncryptText.
			File.WriteAllText(path, Encrypt(serializeText));
		}

		public static void ImportFromPath(string path, out ActionNodeSet nodeSet)
		{
			var loadText = File.ReadAllText(path);
			ImportFromEncryptText(loadText, out nodeSet);
		}

		public static void ImportFromEncryptText(string cryptText, out ActionNodeSet nodeSet)
		{
			var loadText = Decrypt(cryptText);
			ImportFromJson(loadText, out nodeSet);
		}

		public static void ImportFromJson(string jsonText, out ActionNodeSet nodeSet)
		{
			// The cast assumes the JSON root is an object; another root type makes the cast throw.
			var serializeObj = (Dictionary<string, object>) Json.Deserialize(jsonText);
			Import(serializeObj, out nodeSet);
		}

		/// <summary>
		/// Numbers are parsed from their string form rather than cast, so the code accepts whatever
		/// numeric type the JSON reader produced. A missing key throws KeyNotFoundException.
		/// </summary>
		public static void Import(Dictionary<string, object> jsonRoot, out ActionNodeSet nodeSet)
		{
			var nodeInfoList = (List<object>) jsonRoot["nodeList"];
			var nodeList = new List<ActionNodeInfo>();
			foreach (var nodeObj in nodeInfoList)
			{
				var serializeNode = (Dictionary<string, object>) nodeObj;
				var node = new ActionNodeInfo
				{
					Id = int.Parse(serializeNode["id"].ToString()),
					NodeType = $"{serializeNode["nodeType"]}",
					Position = new Vector2(float.Parse($"{serializeNode["posX"]}"), float.Parse($"{serializeNode["posY"]}")),
					Parameter = (Dictionary<string, object>) serializeNode["parameter"]
				};
				nodeList.Add(node);
			}

			nodeSet = new ActionNodeSet
			{
				NodeList = nodeList,
				FirstNodeId = int.Parse(jsonRoot["firstNodeId"].ToString()),
				LastNodeId = int.Parse(jsonRoot["lastNodeId"].ToString()),
			};
		}

		/// <summary>
		/// Runs in two passes. Every node must exist before parameters are applied, because a
		/// parameter can refer to any other node by id.
		/// </summary>
		public static void GenerateNode(ActionNodeSet nodeSet, out IActionNode firstNode, out IActionNode lastNode)
		{
			var actionNodeSet = new Dictionary<int, IActionNode>();

			foreach (var nodeInfo in nodeSet.NodeList)
			{
				IActionNode actionNode = default;
				var type = ActionNodeType.Find($"{nodeInfo.NodeType}");
				var constructors = type.GetConstructors();
				// Uses only the first public constructor and passes each parameter its declared
				// default value.
				if (constructors.Length > 0)
				{
					var constructor = constructors[0];
					var parameters = constructor.GetParameters();
					var constructorParameter = new object[parameters.Length];
					for (var i = 0; i < parameters.Length; i++)
					{
						constructorParameter[i] = parameters[i].DefaultValue;
					}

					actionNode = (IActionNode) Activator.CreateInstance(type, constructorParameter);
				}
				else
				{
					actionNode = (IActionNode) Activator.CreateInstance(type);
				}

				// Dictionary.Add throws on a duplicate id, so ids must be unique within a set.
				actionNodeSet.Add(nodeInfo.Id, actionNode);
			}

			foreach (var nodeInfo in nodeSet.NodeList)
			{
				var actionNode = actionNodeSet[nodeInfo.Id];
				var type = actionNode.GetType();
				var paramDict = nodeInfo.Parameter;
				if (paramDict is null)
					continue;

				foreach (var pair in paramDict)
				{
					// A field takes precedence over a property of the same name. Keys that match
					// neither are skipped without error.
					MemberInfo member = type.GetField(pair.Key);
					if (member is null)
						member = type.GetProperty(pair.Key);
					if (member is null)
						continue;

					var memberType = GetMemberType(member);
					var value = ConvertFromParameter(memberType, pair.Value, ref actionNodeSet);
					SetMemberValue(actionNode, member, value);
				}
			}

			// Throws KeyNotFoundException if either end id does not belong to a node in the list.
			lastNode = actionNodeSet[nodeSet.LastNodeId];
			firstNode = actionNodeSet[nodeSet.FirstNodeId];
		}

		/// <summary>
		/// Repeats until no placeholder remains. Each pass parses the captured name as a
		/// ParameterType, which throws for unknown names, and replaces every braced occurrence. For
		/// example, "Lv ${PARAMETER(Level)}" becomes "Lv 5" when GlobalParameter.Get returns 5.
		/// </summary>
		public static string ReplaceParameter(string inputString)
		{
			while (GLOBAL_PARAMETER_PATTERN.IsMatch(inputString))
			{
				var parameterString = $"{GLOBAL_PARAMETER_PATTERN_GREP.Match(inputString).Groups[1].Value}";
				var parameterType = (ParameterType) Enum.Parse(typeof(ParameterType), parameterString);
				inputString = inputString.Replace(string.Format(GLOBAL_PARAMETER_FORMAT, parameterString), $"{GlobalParameter.Get(parameterType)}");
			}

			return inputString;
		}

		/// <summary>
		/// The order of checks matters: IsAssignableFrom(typeof(string)) is also true for
		/// object-typed members, so such members receive a string before any later branch is
		/// reached.
		/// </summary>
		private static object ConvertFromParameter(Type memberType, object inputValue, ref Dictionary<int, IActionNode> nodeMap)
		{
			if (memberType.IsGenericType && memberType.GetGenericTypeDefinition() == typeof(System.Nullable<>))
			{
				if (inputValue == null)
				{
					return null;
				}
			}

			// A JSON list becomes a typed array by converting each element recursively with the
			// element type.
			if (memberType.IsArray)
			{
				var list = (List<object>) inputValue;
				var elementType = memberType.GetElementType();
				var array = Array.CreateInstance(elementType, list.Count);
				var i = 0;
				while (i < list.Count)
				{
					array.SetValue(ConvertFromParameter(elementType, list[i], ref nodeMap), i);
					i++;
				}

				return array;
			}

			if (memberType.IsAssignableFrom(typeof(string)))
			{
				inputValue = ReplaceParameter(ValidTypeCheck<string>(inputValue));
				return ValidTypeCheck<string>(inputValue);
			}

			if (memberType.IsAssignableFrom(typeof(int)))
			{
				// Unlike float, an int member also accepts a placeholder as its whole value,
				// replaced by the global parameter's value.
				if (inputValue != null && GLOBAL_PARAMETER_PATTERN.IsMatch($"{inputValue}"))
				{
					var parameterString = $"{GLOBAL_PARAMETER_PATTERN_GREP.Match($"{inputValue}").Groups[1].Value}";
					var parameterType = (ParameterType) Enum.Parse(typeof(ParameterType), parameterString);
					inputValue = GlobalParameter.Get(parameterType);
				}

				return ValidTypeCheck<int>(inputValue);
			}

			if (memberType.IsAssignableFrom(typeof(float)))
			{
				return ValidTypeCheck<float>(inputValue);
			}

			if (memberType.IsAssignableFrom(typeof(bool)))
			{
				return ValidTypeCheck<bool>(inputValue);
			}

			if (memberType.IsAssignableFrom(typeof(UnityEngine.Vector2)))
			{
				// Expects "x,y", for example "1.5,2" becomes (1.5, 2). Extra components are
				// ignored, and fewer than two throw IndexOutOfRangeException.
				var vec2 = ToArrayFromString<float>($"{inputValue}", ',');
				return new Vector2(vec2[0], vec2[1]);
			}

			if (memberType.IsAssignableFrom(typeof(UnityEngine.Vector3)))
			{
				// Same as Vector2 but needs three comma-separated components.
				var vec3 = ToArrayFromString<float>(inputValue.ToString(), ',');
				return new Vector3(vec3[0], vec3[1], vec3[2]);
			}

			if (memberType.IsEnum)
			{
				// The enum value is parsed from its name as written in the JSON.
				return Enum.Parse(memberType, inputValue.ToString());
			}

			// NPCElement members are always set to null.
			if (memberType.IsAssignableFrom(typeof(global::NPCElement)))
			{
				return null;
			}

			if (memberType.IsAssignableFrom(typeof(Torrelix.AutoGuide.ActionNode.DialogFocusActionNode.DialogInfo)))
			{
				// Expects "FindDialogTargetName,target". Only the first two parts are used, and
				// placeholders in the target are substituted.
				var values = inputValue.ToString().Split(',');
				var dialogInfo = new Torrelix.AutoGuide.ActionNode.DialogFocusActionNode.DialogInfo();
				dialogInfo.ComponentType = (Torrelix.AutoGuide.ActionNode.DialogFocusActionNode.FindDialogTarget) Enum.Parse(typeof(Torrelix.AutoGuide.ActionNode.DialogFocusActionNode.FindDialogTarget), values[0].ToString());
				dialogInfo.TargetParameter = ReplaceParameter(values[1]);
				return dialogInfo;
			}

			// Node references are stored as ids and resolved against the instances from
			// GenerateNode's first pass.
			if (memberType.IsAssignableFrom(typeof(Avabel.AutoGuide.ActionNode.IActionNode)))
			{
				return FindNode(inputValue, nodeMap);
			}

			if (memberType.IsGenericType && memberType.GetGenericTypeDefinition() == typeof(IDeliverablesAction<>))
			{
				return FindNode(inputValue, nodeMap);
			}

			// Any unsupported member type receives null, overwriting whatever value the
			// constructor set.
			return null;
		}

		private static object FindNode(object inputValue, Dictionary<int, IActionNode> nodeMap)
		{
			if (inputValue == null)
			{
				return null;
			}

			// Converts the stored number to int through ValidTypeCheck. A null value or an unknown
			// id yields null.
			var index = ValidTypeCheck<int>(inputValue);
			if (nodeMap != null && nodeMap.ContainsKey(index))
			{
				return nodeMap[index];
			}

			return null;
		}

		public static T[] ToArrayFromString<T>(string value, char splitCharacter)
		{
			// Each piece is converted with ValidTypeCheck, so "1,2" with T=int gives {1, 2}.
			var str = $"{value}".Split(splitCharacter);
			var array = new T[str.Length];
			var index = 0;
			while (index < array.Length)
			{
				array[index] = ValidTypeCheck<T>(str[index]);
				index++;
			}

			return array;
		}

		/// <summary>
		/// Casts directly when the value already is a T; otherwise uses Convert.ChangeType, which
		/// turns the string "3" into the int 3.
		/// </summary>
		public static T ValidTypeCheck<T>(object value)
		{
			if (!(value is T))
			{
				return (T) Convert.ChangeType(value, typeof(T));
			}

			return (T) value;
		}

		/// <summary>
		/// Returns null for member kinds other than properties, fields, methods and events.
		/// </summary>
		public static Type GetMemberType(MemberInfo member)
		{
			var memberType = member.MemberType;
			if (memberType == MemberTypes.Property)
				return ((PropertyInfo) member).PropertyType;
			if (memberType == MemberTypes.Field)
				return ((FieldInfo) member).FieldType;
			if (memberType == MemberTypes.Method)
				return ((MethodInfo) member).ReturnType;
			if (memberType == MemberTypes.Event)
				return ((EventInfo) member).EventHandlerType;

			return null;
		}

		/// <summary>
		/// Member kinds other than fields and properties are ignored without error.
		/// </summary>
		public static void SetMemberValue(object dataObject, MemberInfo member, object value)
		{
			var memberType = member.MemberType;
			if (memberType == MemberTypes.Field)
				((FieldInfo) member).SetValue(dataObject, value);
			else if (memberType == MemberTypes.Property)
				((PropertyInfo) member).SetValue(dataObject, value, null);
		}

		public static object GetMemberValue(object dataObject, MemberInfo member)
		{
			var memberType = member.MemberType;
			object value = null;

			if (memberType == MemberTypes.Field)
				value = ((FieldInfo) member).GetValue(dataObject);
			else if (memberType == MemberTypes.Property)
				value = ((PropertyInfo) member).GetValue(dataObject, null);

			return value;
		}

		/// <summary>
		/// A null member value is replaced by default(T), so an int result becomes 0.
		/// </summary>
		public static T GetMemberValue<T>(object dataObject, MemberInfo member)
		{
			var @object = GetMemberValue(dataObject, member);
			if (@object is null)
			{
				@object = default(T);
			}

			return (T)@object;
		}

		/// <summary>
		/// FirstNodeId and LastNodeId must equal the Id of some entry in NodeList for GenerateNode
		/// to succeed.
		/// </summary>
		public struct ActionNodeSet
		{
			public List<ActionNodeInfo> NodeList;
			public int FirstNodeId;
			public int LastNodeId;
		}
	}
}
