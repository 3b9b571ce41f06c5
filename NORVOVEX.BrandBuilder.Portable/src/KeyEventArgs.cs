/*
 * Event payload with an integer key and a type label; the one-argument constructor sets the label
 * to empty rather than null.
 */
using System;

namespace NORVOVEX.BrandBuilder.Portable
{
	public sealed class KeyEventArgs : EventArgs
	{
		public int Key { get; set; }
		public string KeyType { get; set; }

		public KeyEventArgs(int key)
		{
			this.Key = key;
			this.KeyType = string.Empty;
		}

		public KeyEventArgs(int key, string keyType)
		{
			this.Key = key;
			this.KeyType = keyType;
		}
	}
}
