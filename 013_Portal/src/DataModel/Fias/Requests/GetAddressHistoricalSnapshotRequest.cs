using System;
using Portal.DataModel.Fias.Entitites;
using Portal.DataModel.Requisites;

namespace Portal.DataModel.Fias.Requests
{
	/// <summary>
	/// Класс запроса адреса с историей изменений за определенный период времени.
	/// </summary>
	public class GetAddressHistoricalSnapshotRequest
	{
		/// <summary>
		/// Id is fixed at construction; the other options are optional.
		/// </summary>
		public GetAddressHistoricalSnapshotRequest(Guid id)
		{
			Id = id;
		}

		public Guid Id { get; }

		public DivisionType? Division { get; set; }

		/// <summary>
		/// Выдать полный адрес?
		/// </summary>
		public bool? FullAddress { get; set; }
	}
}
