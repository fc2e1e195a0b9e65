using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs commands by message name and keeps the managers, by ManagerName, on one "GameManager" object.
/// </summary>
public class Facade
{
    Dictionary<string, Type> m_commandMap = new Dictionary<string, Type>();
    Dictionary<string, Component> m_managers = new Dictionary<string, Component>();
    GameObject m_GameManager;

    public Facade()
    {
        InitFramework();
    }

    protected virtual void InitFramework()
    {
    }

    public void RegisterCommand(string commandName, Type commandType)
    {
        m_commandMap[commandName] = commandType;
    }

    public void RemoveMultiCommand(params string[] commandName)
    {
        foreach (string name in commandName) m_commandMap.Remove(name);
    }

    /// <summary>
    /// A new command of the registered type executes the message; unregistered names do nothing.
    /// </summary>
    public void SendMessageCommand(string message, object body = null)
    {
        Type commandType;
        if (!m_commandMap.TryGetValue(message, out commandType)) return;
        ICommand command = (ICommand)Activator.CreateInstance(commandType);
        command.Execute(new Message(message, body));
    }

    /// <summary>
    /// Returns the manager already added under typeName, or adds it to the GameManager object.
    /// </summary>
    public T AddManager<T>(string typeName) where T : Component
    {
        T manager = GetManager<T>(typeName);
        if (manager != null) return manager;
        if (m_GameManager == null)
        {
            m_GameManager = new GameObject("GameManager");
            UnityEngine.Object.DontDestroyOnLoad(m_GameManager);
        }
        manager = m_GameManager.AddComponent<T>();
        m_managers[typeName] = manager;
        return manager;
    }

    /// <summary>
    /// Null when no manager was added under typeName or it has been destroyed.
    /// </summary>
    public T GetManager<T>(string typeName) where T : class
    {
        Component manager;
        if (!m_managers.TryGetValue(typeName, out manager) || manager == null) return null;
        return manager as T;
    }
}
