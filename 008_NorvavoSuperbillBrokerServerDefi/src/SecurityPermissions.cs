/*
 * Non-generic list of SecurityPermission values backed by an ArrayList. It offers indexed reads,
 * add and remove, and a custom enumerator so foreach works over it.
 */
using System;
using System.Collections;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public class SecurityPermissions : IEnumerable
    {
        private ArrayList _permissions = null;

        public SecurityPermission this[int index] 
        {
            get
            {
				// Values are boxed in the ArrayList, hence the cast back to SecurityPermission. An
				// index outside 0 to Count-1 throws ArgumentOutOfRangeException from the list.
				return (_permissions != null) ? (SecurityPermission) _permissions[index] : SecurityPermission.Unknown;
            }
        }

        // Constructors
        public SecurityPermissions()
        {
			_permissions = new ArrayList();
        }

        public SecurityPermissions(params SecurityPermission[] permissions)
        {
            _permissions = new ArrayList();

            foreach (SecurityPermission permission in permissions)
                _permissions.Add(permission);
        }

        // Add/Remove Permission
        public void Add(SecurityPermission permission)
        {
            _permissions.Add(permission);
        }

        /// <summary>
        /// Appends all the given values in order. A call with exactly one argument binds to the
        /// single-value overload instead.
        /// </summary>
        public void Add(params SecurityPermission[] permissions)
        {
            _permissions.AddRange(permissions);
        }

        public void Remove(SecurityPermission permission)
        {
            // Only the first matching entry is removed, and a value that isn't in the list is
            // ignored.
            _permissions.Remove(permission);
        }

        // Properties
		public int Count
		{
			get
			{
				return (_permissions != null) ? _permissions.Count : -1;
			}
		}

        public static SecurityPermissions CreateSinglePermission(SecurityPermission permission)
        {
            SecurityPermissions permissions = new SecurityPermissions();
            permissions.Add(permission);

            return permissions;  
        }

        class SecurityPermissionsIterator : IEnumerator
		{
			private SecurityPermissions _permissions;
			private int _index = -1;

			public SecurityPermissionsIterator(SecurityPermissions permissions)
			{
				_permissions = permissions;
			}

			public void Reset()
			{
				_index = -1;
			}

			public object Current
			{
				get
				{
					// Reading before the first MoveNext, or after MoveNext has returned false,
					// throws because the index is back at -1.
					if (_index <= -1)
					{
						throw new InvalidOperationException();
					}
					return _permissions[_index];
				}
			}

			public bool MoveNext()
			{
				_index++;

				if (_index < _permissions.Count)
				{
					return true;
				}
				else
				{
					// Resetting at the end lets the same enumerator be walked again. With two
					// entries, MoveNext returns true, true, false, and then true again.
					Reset();
					return false;
				}
			}
        }

        public IEnumerator GetEnumerator()
        {
            return new SecurityPermissionsIterator(this);
        }
    }
}
