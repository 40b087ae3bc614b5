/*
 * Gives UI and car controllers a lookup by name over scene items registered on the prefab, plus a
 * close and back protocol. Each SceneItem pairs a component with a member name. Set writes a value
 * into that member by reflection, converting primitives, strings and vectors as needed. Close runs
 * onClose before destroying the object, and Back prefers onDismiss over closing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 界面与车辆的基类. 预制体在 onSceneItems 中按名字登记场景中的对象 (this["name"]),
/// 每项指向一个组件 (target) 及其一个成员 (member), Set(value) 把值赋给该成员.
/// </summary>
public class GameCtrlBase : MonoBehaviour
{
    public List<SceneItemEntry> onSceneItems = new List<SceneItemEntry>();

    public Action onClose;
    public Action onDismiss;

    public SceneItem this[string name]
    {
        get
        {
            // Linear search; with duplicate keys the first entry wins, and a missing name throws
            // KeyNotFoundException.
            foreach (SceneItemEntry entry in onSceneItems)
            {
                if (entry.Key == name)
                    return entry.Value;
            }
            throw new KeyNotFoundException(string.Format("{0} has no scene item '{1}'", GetType().Name, name));
        }
    }

    protected virtual void Init()
    {
    }

    public virtual void Close()
    {
        if (onClose != null)
        {
            // Runs before Destroy, and Destroy takes effect at the end of the frame, so handlers
            // can still read this object.
            onClose();
        }
        Destroy(gameObject);
    }

    //返回按钮: 有 onDismiss 时执行它, 否则关闭
    public void Back()
    {
        if (onDismiss != null)
        {
            onDismiss();
        }
        else
        {
            Close();
        }
    }
}

[Serializable]
public class SceneItemEntry
{
    public string Key;
    public SceneItem Value;
}

[Serializable]
public class SceneItem
{
    public Component target;
    //target 上被赋值的成员名; "active" 表示对象的激活状态
    public string member;

    public void Set(object value)
    {
        if (member == "active")
        {
            target.gameObject.SetActive((bool)ValueTool.ConvertValue(value, typeof(bool)));
            return;
        }
        // Walks from the concrete type up through its bases with DeclaredOnly, so private members
        // of a base class are found; at each level a field is tried before a property.
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            FieldInfo field = type.GetField(member, flags);
            if (field != null)
            {
                field.SetValue(target, ConvertTo(value, field.FieldType));
                return;
            }
            PropertyInfo property = type.GetProperty(member, flags);
            if (property != null)
            {
                property.SetValue(target, ConvertTo(value, property.PropertyType), null);
                return;
            }
        }
        // Reached when no field or property of that name exists anywhere in the hierarchy.
        throw new MissingMemberException(target.GetType().Name, member);
    }

    private static object ConvertTo(object value, Type type)
    {
        // Null and already assignable values pass through. A Vector2 gains z = 0 for a Vector3
        // member, and a Vector3 loses z for a Vector2. Other mismatches are handed on unchanged.
        if (value == null || type.IsInstanceOfType(value))
            return value;
        if (type.IsPrimitive || type == typeof(string))
            return ValueTool.ConvertValue(value, type);
        if (type == typeof(Vector3) && value is Vector2)
            return (Vector3)(Vector2)value;
        if (type == typeof(Vector2) && value is Vector3)
            return (Vector2)(Vector3)value;
        return value;
    }
}
