namespace Portal.DataModel.Fias.Requests
{
	/// <summary>
	/// Класс представляющий запрос на получение кодов места рождения по строке адреса.
	/// </summary>
	public class BirthPlaceRequest
	{
		/// <summary>
		/// Строка с адресом места рождения.
		/// </summary>
		public string Address { get; set; }
	}
}
