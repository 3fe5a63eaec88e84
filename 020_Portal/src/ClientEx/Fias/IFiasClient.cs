/*
 * Declares asynchronous address registry calls that return structured addresses, house, room and
 * stead records, countries, suggested full addresses, and verification, resolve and birth place
 * results. Most calls take one request object plus an optional timeout; GetRegionsAsync takes only
 * the timeout, and the Kladr code lookup takes a raw string array. Search calls mostly return
 * arrays while single-item lookups return one record, and every payload is wrapped in
 * OperationResult.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Fias.Entitites;
using Portal.DataModel.Fias.Entities;
using Portal.DataModel.Fias.Requests;
using Portal.DataModel.Fias.Responses;

namespace Portal.ClientEx.Fias {
	public interface IFiasClient {
		Task<OperationResult<StructuredAddress[]>> SearchAddressAsync(SearchAddressRequest request, TimeSpan? timeout = null);
		Task<OperationResult<StructuredAddress[]>> SearchAddressByZipCodeAsync(SearchAddressesByZipCode request, TimeSpan? timeout = null);
		/// <summary>
		/// GetAddressAsync and ResolveFiasId take the same GetAddressRequest and return the same
		/// type, so only the method chosen tells them apart.
		/// </summary>
		Task<OperationResult<StructuredAddress>> GetAddressAsync(GetAddressRequest request, TimeSpan? timeout = null);
		Task<OperationResult<StructuredAddress>> ResolveFiasId(GetAddressRequest request, TimeSpan? timeout = null);
		Task<OperationResult<StructuredAddress>> GetAddressHistoricalSnapshotAsync(GetAddressHistoricalSnapshotRequest request, TimeSpan? timeout = null);
		Task<OperationResult<StructuredAddress[]>> DecodeAOGuidsAsync(DecodeAOGuidsRequest request, TimeSpan? timeout = null);

		Task<OperationResult<HouseInfo[]>> SearchHouseInfoAsync(SearchHouseInfoRequest request, TimeSpan? timeout = null);
		Task<OperationResult<HouseInfo>> GetHouseInfoAsync(GetHouseInfoRequest request, TimeSpan? timeout = null);
		/// <summary>
		/// The Gar house calls reuse the plain house request types and differ only in returning
		/// GarHouseInfo.
		/// </summary>
		Task<OperationResult<GarHouseInfo[]>> SearchGarHouseInfoAsync(SearchHouseInfoRequest request, TimeSpan? timeout = null);
		Task<OperationResult<GarHouseInfo>> GetGarHouseInfoAsync(GetHouseInfoRequest request, TimeSpan? timeout = null);
		Task<OperationResult<HouseExportResult>> ExportHousesAsync(HouseExportRequest request, TimeSpan? timeout = null);

		/// <summary>
		/// VerifyAsync here returns an array of VerificationResult for a single request.
		/// </summary>
		Task<OperationResult<VerificationResult[]>> VerifyAsync(VerificationRequest request, TimeSpan? timeout = null);
		Task<OperationResult<Country[]>> SearchCountryAsync(SearchCountryRequest request, TimeSpan? timeout = null);
		Task<OperationResult<StructuredAddress[]>> GetRegionsAsync(TimeSpan? timeout = null);
		/// <summary>
		/// Takes the codes directly as a string array rather than a request object, and returns one
		/// DecodeKladrCodesResult for the whole set.
		/// </summary>
		Task<OperationResult<DecodeKladrCodesResult>> GetFiasCodesByKladrCodeAsync(string[] codes, TimeSpan? timeout = null);
		Task<OperationResult<ResolveResult[]>> ResolveAsync(ResolveRequest request, TimeSpan? timeout = null);
		Task<OperationResult<HeuristicResolveResult[]>> HeuristicResolveAsync(HeuristicResolveRequest request, TimeSpan? timeout = null);
		Task<OperationResult<BirthPlaceResult>> ParseBirthPlaceAsync(BirthPlaceRequest request, TimeSpan? timeout = null);

		Task<OperationResult<StructuredAddress[]>> SearchStructuredAddressAsync(SearchStructuredAddressRequest request, TimeSpan? timeout = null);

		Task<OperationResult<RoomInfo>> GetRoomInfoAsync(GetRoomInfoRequest request, TimeSpan? timeout = null);
		Task<OperationResult<RoomInfo[]>> SearchRoomInfoAsync(SearchRoomInfoRequest request, TimeSpan? timeout = null);

		Task<OperationResult<SteadInfo>> GetSteadInfoAsync(GetSteadInfoRequest request, TimeSpan? timeout = null);
		Task<OperationResult<SteadInfo[]>> SearchSteadInfoAsync(SearchSteadInfoRequest request, TimeSpan? timeout = null);

		Task<OperationResult<SuggestedAddress[]>> SearchFullAddressAsync(SearchFullAddressRequest request, TimeSpan? timeout = null);
		Task<OperationResult<SuggestedAddress[]>> SearchStructuralFullAddressAsync(SearchStructuralFullAddressRequest request, TimeSpan? timeout = null);

		/// <summary>
		/// Unlike the other searches, the batch call returns a single response object rather than
		/// an array.
		/// </summary>
		Task<OperationResult<StructuralAdressesBatchResponse>> SearchStructuralAddressesBatchAsync(SearchStructuralAddressesBatchRequest request, TimeSpan? timeout = null);
	}
}
