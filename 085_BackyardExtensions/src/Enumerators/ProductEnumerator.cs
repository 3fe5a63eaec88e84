namespace Backyard.Extensions.Enumerators;

/// <summary>
/// Энумератор декартова произведения двух последовательностей без выделения памяти в куче.
/// Поддерживает работу через Span&lt;T&gt;.
/// </summary>
/// <typeparam name="T1">Тип элементов первого набора.</typeparam>
/// <typeparam name="T2">Тип элементов второго набора.</typeparam>
public ref struct ProductEnumerator<T1, T2>
{
	private readonly ReadOnlySpan<T1> _first;
	private readonly ReadOnlySpan<T2> _second;
	private int _index1;
	private int _index2;
	private bool _started;

	/// <summary>
	/// Инициализирует структуру энумератора произведения последовательностей.
	/// </summary>
	/// <param name="first">Первый набор данных.</param>
	/// <param name="second">Второй набор данных.</param>
	internal ProductEnumerator(ReadOnlySpan<T1> first, ReadOnlySpan<T2> second)
	{
		_first = first;
		_second = second;
		_index1 = 0;
		_index2 = 0;
		_started = false;
	}

	/// <summary>
	/// Возвращает текущий кортеж пары значений.
	/// </summary>
	public readonly (T1 First, T2 Second) Current => (_first[_index1], _second[_index2]);

	/// <summary>
	/// Переходит к следующей паре значений декартова произведения.
	/// </summary>
	/// <returns>True, если следующая пара доступна.</returns>
	public bool MoveNext()
	{
		// An empty side makes the product empty, and this check also keeps Current from indexing
		// an empty span.
		if (_first.IsEmpty || _second.IsEmpty)
		{
			return false;
		}

		if (!_started)
		{
			_started = true;
			return true;
		}

		// The second sequence varies fastest: for two by two the pairs run
		// (0,0),(0,1),(1,0),(1,1).
		_index2++;
		if (_index2 >= _second.Length)
		{
			_index2 = 0;
			_index1++;
		}

		return _index1 < _first.Length;
	}

	/// <summary>
	/// Возвращает текущий экземпляр энумератора для поддержки pattern-matching оператора <c>foreach</c>.
	/// </summary>
	public readonly ProductEnumerator<T1, T2> GetEnumerator() => this;
}
