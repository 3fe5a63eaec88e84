/*
 * Inclusive range between two IP addresses, validated on construction so the first never compares
 * above the last. Parse and TryParse share one parser of 'first-last' text and differ only in
 * throwing versus returning null. ToString writes that same form. Equality and hashing use both
 * endpoints.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using Portal.DataModel.Cerberus.Utilities;
using Portal.Common;

namespace Portal.DataModel.Cerberus
{
	public class IpAddressRange
	{
		private const char Delimiter = '-';

		public static readonly IpAddressRange AllIpv4;

		private static readonly IpAddressComparer IpAddressComparer;

		static IpAddressRange()
		{
			// The comparer is set before AllIpv4 is built, since the constructor compares through
			// it.
			IpAddressComparer = IpAddressComparer.Instance;
			AllIpv4 = new IpAddressRange(IPAddress.Any, IPAddress.Broadcast);
		}

		public IpAddressRange(IPAddress singleAddress)
			: this(singleAddress, singleAddress)
		{ }

		/// <summary>
		/// Json.NET uses this constructor too, so deserialized ranges pass the same null and order
		/// checks.
		/// </summary>
		[JsonConstructor]
		public IpAddressRange(IPAddress firstAddress, IPAddress lastAddress)
		{
			if (firstAddress == null)
				throw new ArgumentNullException(nameof(firstAddress));

			if (lastAddress == null)
				throw new ArgumentNullException(nameof(lastAddress));

			if (IpAddressComparer.Compare(firstAddress, lastAddress) > 0)
				throw new ArgumentException("Last address should be greater then or equal to first");

			FirstAddress = firstAddress;
			LastAddress = lastAddress;
		}
		
		[JsonConverter(typeof(IpAddressConverter))]
		public IPAddress FirstAddress { get; }

		[JsonConverter(typeof(IpAddressConverter))]
		public IPAddress LastAddress { get; }

		public override string ToString() =>
			$"{FirstAddress}{Delimiter}{LastAddress}";

		/// <summary>
		/// Bounds are inclusive, so a compare result of 0 counts as inside; a null ip throws
		/// NullReferenceException when its family is read.
		/// </summary>
		public bool Contains(IPAddress ip)
		{
			// Если у адресов разный тип (например, ipv4 и ipv6) то делать что-то более сложное, чтобы понять, что ipv4 адрес
			// принадлежит какой-то ipv6 подсети - слишком дорого.
			if (ip.AddressFamily != FirstAddress.AddressFamily)
				return false;

			return IpAddressComparer.Compare(FirstAddress, ip) < 1
				   && IpAddressComparer.Compare(ip, LastAddress) < 1;
		}

		public static IpAddressRange Parse(string rangeString)
		{
			return ParseInternal(rangeString, false);
		}

		public static bool TryParse(string rangeString, out IpAddressRange range)
		{
			range = ParseInternal(rangeString, true);
			return range != null;
		}

		private static IpAddressRange ParseInternal(string rangeString, bool tryParse)
		{
			if (rangeString == null)
			{
				if (tryParse)
					return null;

				throw new ArgumentNullException(nameof(rangeString));
			}

			var addresses = rangeString.Split(Delimiter);

			if (addresses.Length != 2)
			{
				if (tryParse)
					return null;

				throw new FormatException("IpAddressRange string should contain two addresses");
			}

			if (!IPAddress.TryParse(addresses[0].Trim(), out var firstAddress))
			{
				if (tryParse)
					return null;

				throw new FormatException("Invalid first address: '" + addresses[0] + "'");
			}

			if (!IPAddress.TryParse(addresses[1].Trim(), out var lastAddress))
			{
				if (tryParse)
					return null;

				throw new FormatException("Invalid last address: '" + addresses[1] + "'");
			}

			// Checked here so that Parse reports a reversed range as an ArgumentException before
			// the constructor repeats the check.
			if (IpAddressComparer.Compare(firstAddress, lastAddress) > 0)
			{
				if (tryParse)
					return null;

				throw new ArgumentException("Last address should be greater then or equal to first");
			}

			// Any other constructor failure becomes null in try mode; otherwise it is rethrown
			// with its original stack.
			try
			{
				return new IpAddressRange(firstAddress, lastAddress);
			}
			catch (Exception)
			{
				if (tryParse)
					return null;

				throw;
			}
		}

		public override bool Equals(object obj)
		{
			var range = obj as IpAddressRange;
			return range != null
				   && range.FirstAddress.Equals(FirstAddress)
				   && range.LastAddress.Equals(LastAddress);
		}
		
		public override int GetHashCode()
		{
			// Mixes the same two endpoints that Equals compares; unchecked lets the
			// multiplications wrap instead of throwing.
			unchecked
			{
				int hashCode = -911993314;
				hashCode = hashCode * -1521134295 + FirstAddress.GetHashCode();
				hashCode = hashCode * -1521134295 + LastAddress.GetHashCode();
				return hashCode;
			}
		}
	}
}
