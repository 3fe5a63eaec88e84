/*
 * A plain System.Exception that carries only a message, outside the TalkExceptionBase hierarchy.
 */
using System;

namespace Talk.Platform.Common.Exceptions.Exceptions;

public class ConfigurationException : Exception {
    public ConfigurationException(string message) : base(message) {
    }
}
