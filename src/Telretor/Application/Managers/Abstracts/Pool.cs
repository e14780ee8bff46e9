using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telretor.Application.Managers.Abstracts
{
    /// <summary>
    /// Instances of one prefab; an element is in use from Create until Clear.
    /// </summary>
    public class Pool
    {
        private readonly Node reference;
        private readonly List<Node> elements = new List<Node>();
        private readonly HashSet<Node> used = new HashSet<Node>();

        public Pool(Node reference)
        {
            this.reference = reference;
        }

        public Node GetReference()
        {
            return reference;
        }

        /// <summary>
        /// Reuses an element that is not in use, else instantiates the prefab.
        /// </summary>
        public Node Create()
        {
            Node element = elements.FirstOrDefault(e => !used.Contains(e));
            if (element == null)
            {
                element = Object.Instantiate(reference);
                elements.Add(element);
            }

            element.gameObject.SetActive(true);
            used.Add(element);

            return element;
        }

        public IEnumerable<Node> GetElements()
        {
            return elements.Where(used.Contains).ToList();
        }

        public void Clear()
        {
            Pause();
            used.Clear();
        }

        public void Pause()
        {
            foreach (Node element in GetElements())
            {
                element.gameObject.SetActive(false);
            }
        }

        public void Resume()
        {
            foreach (Node element in GetElements())
            {
                element.gameObject.SetActive(true);
            }
        }
    }
}
