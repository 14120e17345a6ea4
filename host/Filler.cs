// The generic filler: what a scene file holds besides the table's objects. A serialized field (public or
// [SerializeField]) of the game's components that the table left empty gets:
// - of a game component type the table placed in the scene: that object (MenuHandler's menus, the singletons);
// - else, if the code reads it, never sets it and never tests it for null (seen in the game's IL: a field loaded
//   somewhere, stored nowhere but in a constructor, and no load of it compared with null or used as a bool at
//   once; a field the code tests is one the scene may leave empty), what the inspector would have held: a game
//   singleton the live one of an earlier scene (never a second one); an engine component the object's own one, else
//   a new child named after the field carrying it (filled in turn); a GameObject / Transform a new child; a texture,
//   clip, material, sound, ... a blank placeholder (an AnimationClip also becomes a clip of the component's
//   Animation); a string ""; an array of assets one blank asset, any other array or list empty; a curve linear from
//   0 to 1; a [Serializable] class a new one filled the same way. [HideInInspector] references stay empty.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Filler
{
	private const int c_iMaxDepth = 4;

	private static readonly Assembly s_asmGame = typeof(GameHandler).Assembly;

	private class Item
	{
		public Component comp;
		public int iDepth;
	}

	// fills every game component under the roots (inactive ones too)
	public static void fill(params GameObject[] _arRoots)
	{
		List<Component> listScene = new List<Component>();
		for (int i = 0; i < _arRoots.Length; i++)
			listScene.AddRange(_arRoots[i].GetComponentsInChildren<Component>(true));

		Queue<Item> queue = new Queue<Item>();
		for (int i = 0; i < listScene.Count; i++)
			queue.Enqueue(new Item { comp = listScene[i], iDepth = 0 });
		while (queue.Count > 0)
		{
			Item item = queue.Dequeue();
			if (item.comp is MonoBehaviour && item.comp.GetType().Assembly == s_asmGame)
				fillObject(item.comp, item.comp, item.iDepth, listScene, queue);
		}
	}

	private static void fillObject(object _obj, Component _owner, int _iDepth, List<Component> _listScene, Queue<Item> _queue)
	{
		FieldInfo[] arFields = fields(_obj.GetType());
		for (int i = 0; i < arFields.Length; i++)
		{
			FieldInfo fi = arFields[i];
			if (!serialized(fi) || fi.GetValue(_obj) != null)
				continue;
			// the scene's object of a game type, which the scene file surely names
			bool bHidden = fi.IsDefined(typeof(HideInInspector), true);
			Component compScene = bHidden ? null : sceneObject(fi.FieldType, _listScene);
			if (compScene != null)
			{
				fi.SetValue(_obj, compScene);
				continue;
			}
			if (!readNotSet(fi))
				continue;
			object value = make(fi.FieldType, fi.Name, bHidden, _owner, _iDepth, _listScene, _queue);
			if (value != null)
				fi.SetValue(_obj, value);
		}
		addClips(_obj, _owner);
	}

	// the instance fields of a game type and of its game base types, found once per type
	private static readonly Dictionary<Type, FieldInfo[]> s_dictFields = new Dictionary<Type, FieldInfo[]>();

	private static FieldInfo[] fields(Type _type)
	{
		FieldInfo[] arFields;
		if (!s_dictFields.TryGetValue(_type, out arFields))
		{
			List<FieldInfo> listFields = new List<FieldInfo>();
			for (Type t = _type; t != null && t.Assembly == s_asmGame; t = t.BaseType)
				listFields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			arFields = listFields.ToArray();
			s_dictFields[_type] = arFields;
		}
		return arFields;
	}

	// ---- which fields the code reads and which it sets (outside constructors), by their metadata tokens ----

	private static HashSet<int> s_setRead;
	private static HashSet<int> s_setStored;
	private static HashSet<int> s_setTested;
	private static Dictionary<short, OpCode> s_dictOpCodes;

	private static bool readNotSet(FieldInfo _fi)
	{
		if (s_setRead == null)
			scanGame();
		int iToken = _fi.MetadataToken;
		return s_setRead.Contains(iToken) && !s_setStored.Contains(iToken) && !s_setTested.Contains(iToken);
	}

	private static void scanGame()
	{
		s_setRead = new HashSet<int>();
		s_setStored = new HashSet<int>();
		s_setTested = new HashSet<int>();
		s_dictOpCodes = new Dictionary<short, OpCode>();
		foreach (FieldInfo fi in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			OpCode op = (OpCode)fi.GetValue(null);
			s_dictOpCodes[op.Value] = op;
		}
		BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		foreach (Type type in s_asmGame.GetTypes())
		{
			foreach (MethodInfo mi in type.GetMethods(flags))
				scan(mi, true);
			foreach (ConstructorInfo ci in type.GetConstructors(flags))
				scan(ci, false);
		}
	}

	private static void scan(MethodBase _method, bool _bStores)
	{
		MethodBody body = _method.GetMethodBody();
		if (body == null)
			return;
		byte[] arIL = body.GetILAsByteArray();
		Type[] arTypeArgs = _method.DeclaringType.IsGenericType ? _method.DeclaringType.GetGenericArguments() : null;
		Type[] arMethodArgs = _method.IsGenericMethod ? _method.GetGenericArguments() : null;
		int i = 0;
		while (i < arIL.Length)
		{
			short sValue = arIL[i] == 0xFE ? (short)(0xFE00 | arIL[i + 1]) : arIL[i];
			i += arIL[i] == 0xFE ? 2 : 1;
			OpCode op;
			if (!s_dictOpCodes.TryGetValue(sValue, out op))
				return;
			if (op.OperandType == OperandType.InlineField)
			{
				int iToken = BitConverter.ToInt32(arIL, i);
				FieldInfo fi = null;
				try
				{
					fi = _method.Module.ResolveField(iToken, arTypeArgs, arMethodArgs);
				}
				catch (Exception)
				{
				}
				if (fi != null && fi.Module == s_asmGame.ManifestModule)
				{
					if (op == OpCodes.Ldfld || op == OpCodes.Ldflda)
					{
						s_setRead.Add(fi.MetadataToken);
						if (op == OpCodes.Ldfld && nullTest(_method.Module, arIL, i + 4))
							s_setTested.Add(fi.MetadataToken);
					}
					else if (op == OpCodes.Stfld && _bStores)
						s_setStored.Add(fi.MetadataToken);
				}
			}
			i += operandSize(op, arIL, i);
		}
	}

	// the instruction at _i tests the value just loaded: compares it with null (ldnull), branches on it (brtrue /
	// brfalse) or turns it into a bool (UnityEngine.Object's implicit operator)
	private static bool nullTest(Module _module, byte[] _arIL, int _i)
	{
		if (_i >= _arIL.Length)
			return false;
		byte b = _arIL[_i];
		if (b == OpCodes.Brtrue.Value || b == OpCodes.Brtrue_S.Value || b == OpCodes.Brfalse.Value || b == OpCodes.Brfalse_S.Value)
			return true;
		if (b == OpCodes.Ldnull.Value)
			return compare(_module, _arIL, _i + 1);
		return isCall(_module, _arIL, _i, "op_Implicit");
	}

	// a comparison of the two values loaded last
	private static bool compare(Module _module, byte[] _arIL, int _i)
	{
		if (_i + 1 < _arIL.Length && _arIL[_i] == 0xFE && (_arIL[_i + 1] == (OpCodes.Ceq.Value & 0xFF) || _arIL[_i + 1] == (OpCodes.Cgt_Un.Value & 0xFF)))
			return true;
		if (_i < _arIL.Length && (_arIL[_i] == OpCodes.Beq.Value || _arIL[_i] == OpCodes.Beq_S.Value || _arIL[_i] == OpCodes.Bne_Un.Value || _arIL[_i] == OpCodes.Bne_Un_S.Value))
			return true;
		return isCall(_module, _arIL, _i, "op_Equality") || isCall(_module, _arIL, _i, "op_Inequality");
	}

	// a call of UnityEngine.Object's operator of that name
	private static bool isCall(Module _module, byte[] _arIL, int _i, string _strOperator)
	{
		if (_i + 5 > _arIL.Length || _arIL[_i] != OpCodes.Call.Value)
			return false;
		try
		{
			MethodBase mb = _module.ResolveMethod(BitConverter.ToInt32(_arIL, _i + 1));
			return mb.DeclaringType == typeof(Object) && mb.Name == _strOperator;
		}
		catch (Exception)
		{
			return false;
		}
	}

	private static int operandSize(OpCode _op, byte[] _arIL, int _i)
	{
		switch (_op.OperandType)
		{
			case OperandType.InlineNone:
				return 0;
			case OperandType.ShortInlineBrTarget:
			case OperandType.ShortInlineI:
			case OperandType.ShortInlineVar:
				return 1;
			case OperandType.InlineVar:
				return 2;
			case OperandType.InlineI8:
			case OperandType.InlineR:
				return 8;
			case OperandType.InlineSwitch:
				return 4 + 4 * BitConverter.ToInt32(_arIL, _i);
			default:
				return 4;
		}
	}

	private static bool serialized(FieldInfo _fi)
	{
		if (_fi.IsStatic || _fi.IsInitOnly || _fi.IsLiteral || _fi.IsNotSerialized)
			return false;
		if (!_fi.IsPublic && !_fi.IsDefined(typeof(SerializeField), true))
			return false;
		return !typeof(Delegate).IsAssignableFrom(_fi.FieldType);
	}

	private static object make(Type _type, string _strName, bool _bHidden, Component _owner, int _iDepth, List<Component> _listScene, Queue<Item> _queue)
	{
		if (_type == typeof(string))
			return "";
		if (_type.IsArray)
		{
			// an array of assets holds one blank one, any other array is empty
			Type typeElement = _type.GetElementType();
			if (!serializable(typeElement))
				return null;
			bool bAsset = typeof(Object).IsAssignableFrom(typeElement) && !typeof(Component).IsAssignableFrom(typeElement)
				&& typeElement != typeof(GameObject) && !_bHidden;
			Array ar = Array.CreateInstance(typeElement, bAsset ? 1 : 0);
			if (bAsset)
				ar.SetValue(make(typeElement, _strName, false, _owner, _iDepth, _listScene, _queue), 0);
			return ar;
		}
		if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>))
			return serializable(_type.GetGenericArguments()[0]) ? Activator.CreateInstance(_type) : null;
		if (_type == typeof(AnimationCurve))
			return AnimationCurve.Linear(0f, 0f, 1f, 1f);
		if (!typeof(Object).IsAssignableFrom(_type))
		{
			if (_type.IsClass && !_type.IsAbstract && _type.Assembly == s_asmGame && _type.IsDefined(typeof(SerializableAttribute), false)
				&& _type.GetConstructor(Type.EmptyTypes) != null && _iDepth < c_iMaxDepth)
			{
				object obj = Activator.CreateInstance(_type);
				fillObject(obj, _owner, _iDepth + 1, _listScene, _queue);
				return obj;
			}
			return null;
		}
		if (_bHidden || _iDepth >= c_iMaxDepth)
			return null;
		if (_type == typeof(GameObject))
			return child(_owner, _strName);
		if (_type == typeof(Transform))
			return child(_owner, _strName).transform;
		if (typeof(Component).IsAssignableFrom(_type))
			return component(_type, _strName, _owner, _iDepth, _listScene, _queue);
		// a sound of the game: one blank clip
		if (_type == typeof(SfxInfo))
			return Assets.sfx(_strName);
		// an asset: a blank placeholder, shared by the same field of the same class
		return Resources.Load(_owner.GetType().Name + "/" + _strName, _type);
	}

	private static bool serializable(Type _type)
	{
		return _type.IsPrimitive || _type.IsEnum || _type == typeof(string) || _type.IsValueType
			|| typeof(Object).IsAssignableFrom(_type) || _type.IsDefined(typeof(SerializableAttribute), false);
	}

	private static Component component(Type _type, string _strName, Component _owner, int _iDepth, List<Component> _listScene, Queue<Item> _queue)
	{
		Component compScene = sceneObject(_type, _listScene);
		if (compScene != null)
			return compScene;
		// a game singleton lives in one scene: the one of the scene loaded before, else none
		if (singleton(_type))
		{
			Object[] arLive = Object.FindObjectsOfType(_type);
			return arLive.Length > 0 ? (Component)arLive[0] : null;
		}
		// the object's own engine component (one a [RequireComponent] added)
		if (_type.Assembly != s_asmGame && _type != typeof(Transform))
		{
			Component compOwn = _owner.gameObject.GetComponent(_type);
			if (compOwn != null)
				return compOwn;
		}
		Type typeConcrete = _type;
		if (_type == typeof(Collider))
			typeConcrete = typeof(BoxCollider);
		else if (_type == typeof(Renderer))
			typeConcrete = typeof(MeshRenderer);
		else if (_type.IsAbstract)
			return null;
		Component comp = child(_owner, _strName).AddComponent(typeConcrete);
		_queue.Enqueue(new Item { comp = comp, iDepth = _iDepth + 1 });
		return comp;
	}

	// the scene's (the table's) object of that game type: of that very type, else (for an abstract one) derived
	private static Component sceneObject(Type _type, List<Component> _listScene)
	{
		if (_type.Assembly != s_asmGame || !typeof(Component).IsAssignableFrom(_type))
			return null;
		for (int i = 0; i < _listScene.Count; i++)
		{
			if (_listScene[i].GetType() == _type)
				return _listScene[i];
		}
		if (_type.IsAbstract)
		{
			for (int i = 0; i < _listScene.Count; i++)
			{
				if (_type.IsInstanceOfType(_listScene[i]))
					return _listScene[i];
			}
		}
		return null;
	}

	// a class of the game with a static instance property
	private static bool singleton(Type _type)
	{
		BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy;
		return _type.Assembly == s_asmGame && (_type.GetProperty("instance", flags) != null || _type.GetProperty("Instance", flags) != null);
	}

	private static GameObject child(Component _owner, string _strName)
	{
		GameObject go = new GameObject(_strName);
		go.layer = _owner.gameObject.layer;
		go.transform.parent = _owner.transform;
		return go;
	}

	// the clips a component names are clips of its Animations (and of its object's one)
	private static void addClips(object _obj, Component _owner)
	{
		List<Animation> listAnim = new List<Animation>();
		List<AnimationClip> listClips = new List<AnimationClip>();
		foreach (FieldInfo fi in fields(_obj.GetType()))
		{
			object value = fi.GetValue(_obj);
			if (value is Animation)
				listAnim.Add((Animation)value);
			else if (value is AnimationClip)
				listClips.Add((AnimationClip)value);
			else if (value is AnimationClip[])
				listClips.AddRange((AnimationClip[])value);
		}
		Animation animOwn = _owner.GetComponent<Animation>();
		if (animOwn != null && !listAnim.Contains(animOwn))
			listAnim.Add(animOwn);
		for (int i = 0; i < listAnim.Count; i++)
		{
			for (int j = 0; j < listClips.Count; j++)
			{
				if (listClips[j] != null && listAnim[i][listClips[j].name] == null)
					listAnim[i].AddClip(listClips[j], listClips[j].name);
			}
		}
	}
}
