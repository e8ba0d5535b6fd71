/*
 * Edits the child arrays of element trees. Each Remove and Insert overload reads the parent's
 * array, passes it to RemoveChild or InsertChild, stores the result back and reports success as a
 * change in length. Array.Resize allocates a new array, so storing the result back is what makes
 * the change visible on the parent. Both helpers renumber Sequence from 1. InsertChild also
 * recomputes FullXPath for the sibling level and, where a path changed, for that element's
 * descendants.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Json.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace System.Linq
{
    public static class ElementVOExtensions
    {
        /// <summary>
        /// Returns false when the parent or its array is null, or when nothing was removed because
        /// the child is null, absent or has no matching ElementGuid.
        /// </summary>
        public static bool Remove<T>(this T child, WithChildrenElementVO parent)
            where T : ElementVO
        {
            if (parent == null
                || parent.Elements == null)
            {
                return false;
            }

            int count = parent.Elements.Length;

            parent.Elements = RemoveChild(parent.Elements, child);

            return !(count == parent.Elements.Length);
        }

        public static bool Remove<T>(this T child, CharacterIgnoreGroupElementVO parent)
            where T : ElementVO
        {
            if (parent == null
                || parent.Elements == null)
            {
                return false;
            }

            int count = parent.Elements.Length;

            parent.Elements = RemoveChild(parent.Elements, child);

            return !(count == parent.Elements.Length);
        }

        public static bool Remove<T>(this T child, JsonObjectElementVO parent)
            where T : ElementVO
        {
            if (parent == null
                || parent.Children == null)
            {
                return false;
            }

            int count = parent.Children.Length;

            // A child that is not a JsonElementVO becomes null through the as cast, so nothing is
            // removed and false is returned.
            parent.Children = RemoveChild(parent.Children, child as JsonElementVO);

            return !(count == parent.Children.Length);
        }

        public static bool Remove<T>(this T child, TagElementVO parent)
            where T : ElementVO
        {
            if (parent == null
                || parent.Elements == null)
            {
                return false;
            }

            int count = parent.Elements.Length;

            parent.Elements = RemoveChild(parent.Elements, child);

            return !(count == parent.Elements.Length);
        }

        /// <summary>
        /// After a Contains check that uses the element type's equality, removes the first element
        /// whose ElementGuid matches the child's. The remaining items shift left, the array shrinks
        /// by one and Sequence is renumbered from 1: removing B from A(1), B(2), C(3) leaves A(1),
        /// C(2). FullXPath values are not touched. Callers must keep the returned array, since it
        /// is new whenever something was removed.
        /// </summary>
        public static T[] RemoveChild<T>(this T[] elements,
            T child)
            where T : ElementVO
        {
            if (child == null
                || elements == null
                || !elements.Contains(child))
            {
                return elements;
            }

            for (int i = 0; i < elements.Length; i++)
            {
                if (!elements[i].ElementGuid.Equals(child.ElementGuid))
                {
                    continue;
                }

                for (int j = i; j < elements.Length - 1; j++)
                {
                    elements[j] = elements[j + 1];
                }

                Array.Resize(ref elements, elements.Length - 1);

                for (int j = 0; j < elements.Length; j++)
                {
                    elements[j].Sequence = j + 1;
                }

                return elements;
            }

            return elements;
        }

        /// <summary>
        /// Returns false when the parent or its Elements array is null; otherwise returns true only
        /// if InsertChild actually added the element.
        /// </summary>
        public static bool Insert<T>(this T element,
            int index,
            WithChildrenElementVO parent)
            where T : ElementVO
        {
            if (parent == null)
            {
                return false;
            }

            if (parent.Elements == null)
            {
                return false;
            }

            int count = parent.Elements.Length;

            parent.Elements = InsertChild(parent.Elements,
                element,
                index,
                parent.FullXPath);

            return !(count == parent.Elements.Length);
        }

        public static bool Insert<T>(this T element,
            int index,
            CharacterIgnoreGroupElementVO parent)
            where T : ElementVO
        {
            if (parent == null)
            {
                return false;
            }

            if (parent.Elements == null)
            {
                return false;
            }

            int count = parent.Elements.Length;

            parent.Elements = InsertChild(parent.Elements,
                element,
                index,
                parent.FullXPath);

            return !(count == parent.Elements.Length);
        }

        public static bool Insert<T>(this T element,
            int index,
            JsonObjectElementVO parent)
            where T : JsonElementVO
        {
            if (parent == null)
            {
                return false;
            }

            if (parent.Children == null)
            {
                return false;
            }

            int count = parent.Children.Length;

            parent.Children = InsertChild(parent.Children,
                element,
                index,
                parent.FullXPath);

            return !(count == parent.Children.Length);
        }

        public static bool Insert<T>(this T element,
            int index,
            TagElementVO parent)
            where T : ElementVO
        {
            if (parent == null)
            {
                return false;
            }

            if (parent.Elements == null)
            {
                return false;
            }

            int count = parent.Elements.Length;

            parent.Elements = InsertChild(parent.Elements,
                element,
                index,
                parent.FullXPath);

            return !(count == parent.Elements.Length);
        }

        /// <summary>
        /// Returns the array unchanged when the element is null, has a type that is never inserted
        /// (LinkMapping, XPathLinkMapping, Rule, None) or is already present. index must not be
        /// negative, and values at or past the end append. Example: inserting X at 1 into A, B
        /// gives A, X, B with sequences 1, 2, 3; index 5 gives A, B, X.
        /// </summary>
        public static T[] InsertChild<T>(this T[] elements,
            T element,
            int index,
            string parentFullXPath = null)
            where T : ElementVO
        {
            if (element == null)
            {
                return elements;
            }

            if (element.Type == ElementTypeEnum.LinkMapping
                || element.Type == ElementTypeEnum.XPathLinkMapping
                || element.Type == ElementTypeEnum.Rule
                || element.Type == ElementTypeEnum.None)
            {
                return elements;
            }

            if (elements == null)
            {
                elements = new T[0];
            }

            if (elements.Contains(element))
            {
                return elements;
            }

            if (index >= elements.Length)
            {
                index = elements.Length;
            }

            Array.Resize(ref elements, elements.Length + 1);

            // Walks from the new last slot down to index, moving each item one place right to open
            // the slot.
            for (int i = elements.Length - 1; i > index; i--)
            {
                elements[i] = elements[i - 1];
            }

            elements[index] = element;

            // Every sibling gets its sequence and path recomputed, since each item after the
            // insertion point moved.
            SetFullXPath(elements, parentFullXPath, true);

            return elements;
        }

        /// <summary>
        /// Sets FullXPath to parent/Name, or to Name alone when the parent path is blank. Example:
        /// parent root/items and element item give root/items/item. An element whose ShowPath is
        /// false takes the parent path, so its children appear directly under the parent. Elements
        /// whose path is already right are skipped along with their subtree, and changed elements
        /// recurse into their IParent children without renumbering them.
        /// </summary>
        private static void SetFullXPath<T>(T[] elements,
            string parentFullXPath,
            bool setSequence = false)
            where T : ElementVO
        {
            if (elements == null)
            {
                return;
            }

            parentFullXPath = parentFullXPath ?? string.Empty;

            for (int i = 0; i < elements.Length; i++)
            {
                T ielement = elements[i];

                if (setSequence)
                {
                    ielement.Sequence = i + 1;
                }

                string fullXPath = string.IsNullOrWhiteSpace(parentFullXPath)
                    ? ielement.Name
                    : parentFullXPath + '/' + ielement.Name;

                if (!ielement.ShowPath())
                {
                    fullXPath = parentFullXPath;
                }

                if (fullXPath.Equals(ielement.FullXPath))
                {
                    continue;
                }

                ielement.FullXPath = fullXPath;

                var parent = ielement as IParent;
                if (parent == null)
                {
                    continue;
                }

                SetFullXPath(parent.GetChildren(), ielement.FullXPath);
            }
        }
    }
}
