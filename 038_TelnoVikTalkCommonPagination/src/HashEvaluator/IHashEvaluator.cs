/*
 * Computes the string that GetPage compares with a token's Version.
 */
using System.Security.Cryptography;
using System.Text.Json;

namespace TelnoVik.Talk.Common.Pagination.HashEvaluator;

public interface IHashEvaluator
{
    string Evaluate();
}
