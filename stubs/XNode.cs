// Small replacement of the xNode graph library (not its code): graphs of nodes joined through named
// ports. Whoever builds a graph adds the ports and connects them.
using System;
using System.Collections.Generic;
using System.Linq;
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

        public NodePort AddInputPort(string fieldName) => AddPort(fieldName, false);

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
