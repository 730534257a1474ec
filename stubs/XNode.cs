// Small replacement of the xNode graph library (not its code): graphs of nodes joined through named
// ports. A field marked [Input] or [Output] gets its port when the node wakes; whoever builds a graph
// adds the ports of a dynamic port list ("options 0", "options 1" …) and connects them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace XNode
{
    public class NodeGraph : ScriptableObject
    {
        public List<Node> nodes = new List<Node>();

        public T AddNode<T>() where T : Node
        {
            var node = CreateInstance<T>();
            node.name = typeof(T).Name;
            nodes.Add(node);
            return node;
        }
    }

    public class Node : ScriptableObject
    {
        [SerializeField] List<NodePort> ports = new List<NodePort>();

        [AttributeUsage(AttributeTargets.Field)]
        public class InputAttribute : Attribute
        {
        }

        [AttributeUsage(AttributeTargets.Field)]
        public class OutputAttribute : Attribute
        {
            public bool dynamicPortList;
        }

        /// <summary>A loaded node already holds its ports; a new one gets them here.</summary>
        void Awake()
        {
            foreach (var field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.IsDefined(typeof(InputAttribute)) && GetInputPort(field.Name) == null) AddPort(field.Name, false);
                var output = field.GetCustomAttribute<OutputAttribute>();
                if (output != null && !output.dynamicPortList && GetOutputPort(field.Name) == null) AddPort(field.Name, true);
            }
        }

        public NodePort AddOutputPort(string fieldName) => AddPort(fieldName, true);

        NodePort AddPort(string fieldName, bool output)
        {
            var port = new NodePort { fieldName = fieldName, output = output, node = this };
            ports.Add(port);
            return port;
        }

        public NodePort GetOutputPort(string fieldName) => ports.FirstOrDefault(p => p.output && p.fieldName == fieldName);

        public NodePort GetInputPort(string fieldName) => ports.FirstOrDefault(p => !p.output && p.fieldName == fieldName);
    }

    [Serializable]
    public class NodePort
    {
        public string fieldName;
        public bool output;
        public Node node;
        public List<PortConnection> connections = new List<PortConnection>();

        public bool IsConnected => connections.Count > 0;

        /// <summary>The first port this one is connected to.</summary>
        public NodePort Connection => connections.Select(c => output ? c.node.GetInputPort(c.fieldName) : c.node.GetOutputPort(c.fieldName)).FirstOrDefault();

        public void Connect(NodePort port)
        {
            connections.Add(new PortConnection { node = port.node, fieldName = port.fieldName });
            port.connections.Add(new PortConnection { node = node, fieldName = fieldName });
        }
    }

    [Serializable]
    public class PortConnection
    {
        public string fieldName;
        public Node node;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateNodeMenuAttribute : Attribute
    {
        public CreateNodeMenuAttribute(string menuName)
        {
        }
    }
}
