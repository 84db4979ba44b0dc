/*
 * Reports a failure talking to a web API, with optional ResponseMetadata that survives binary
 * serialization. GetObjectData writes the metadata under the "ResponseMetadata" key and the
 * protected constructor reads it back under the same key, so the two must change together. The
 * property has an internal setter, so only code in this assembly fills it in after construction.
 * GetBaseException returns the innermost cause rather than this wrapper.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using Foundation.Common.Web;

namespace Foundation.UnifiedApi.Rpc
{
	/// <summary>
	/// <b>Tipo de error</b>Representa un error en la comunicacion con un web api
	/// </summary>
	[Serializable]
	public class ApiChannelException : Exception
	{
		/// <summary>
		/// Inicializa nueva instancia de <see cref="ApiChannelException"/>
		/// </summary>
		public ApiChannelException()
		{
			// Empty
		}

		/// <summary>
		/// Inicializa nueva instancia de <see cref="ApiChannelException"/>
		/// </summary>
		/// <param name="message">
		/// La descripcion del error
		/// </param>
		public ApiChannelException(string message)
			: base(message)
		{
			// Empty
		}

		/// <summary>
		/// Inicializa nueva instancia de <see cref="ApiChannelException"/>
		/// </summary>
		/// <param name="message">
		/// La descripcion del error
		/// </param>
		/// <param name="innerException">
		/// La excepcion causante del error
		/// </param>
		public ApiChannelException(string message, System.Exception innerException)
			: base(message, innerException)
		{
			// Empty
		}

		/// <summary>
		/// Inicializa una nueva instancia de <see cref="ApiChannelException"/>
		/// </summary>
		/// <param name="info">
		/// Los datos serializados
		/// </param>
		/// <param name="context">
		/// El contexto de transmision serializado
		/// </param>
		/// <exception cref="System.ArgumentNullException">
		/// El argumento <paramref name="info"/> es un null
		/// </exception>
		/// <exception cref="System.Runtime.Serialization.SerializationException">
		/// No se proporcionaron todos los valores serializados
		/// </exception>
		protected ApiChannelException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Reads the entry GetObjectData stored under this exact key. Renaming the key on only
			// one side breaks deserialization of exceptions written by the other side.
			ResponseMetadata = (ResponseMetadata) info.GetValue("ResponseMetadata", typeof(ResponseMetadata));
		}

		/// <summary>
		/// Obtiene los metadatos de la respuesta que genero el error, puede ser <b>null</b>
		/// </summary>
		public ResponseMetadata ResponseMetadata { get; internal set; }

		/// <summary>
		/// Returns the base exception contained in this <see cref="Exception"/> instance.
		/// </summary>
		/// <returns>
		/// A <see cref="Exception"/> that represents the base exception contained in this (<see langword="this"/>) exception.
		/// </returns>
		/// <filterpriority>2</filterpriority>
		public override Exception GetBaseException()
		{
			// Recurses down InnerException. If this wraps A and A wraps B, the call goes into A,
			// which returns B when B has no inner exception. With no inner exception at all, this
			// instance is returned.
			return InnerException?.GetBaseException() ?? this;
		}
		
		/// <summary>
		/// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"> SerializationInfo</see> 
		/// with information about the exception.
		/// </summary>
		/// <param name="info">
		/// The <see cref="T:System.Runtime.Serialization.SerializationInfo"> SerializationInfo</see> that holds the serialized 
		/// object data about the exception being thrown.
		/// </param>
		/// <param name="context">
		/// The <see cref="T:System.Runtime.Serialization.StreamingContext"> StreamingContext</see> that contains contextual 
		/// information about the source or destination.
		/// </param>
		/// <exception cref="T:System.ArgumentNullException">
		/// The <paramref name="info"/> parameter is a null reference (<see langword="Nothing"/> in Visual Basic).
		/// </exception>
		/// <PermissionSet>
		/// 	<IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Diagnostics.EventLogPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Diagnostics.PerformanceCounterPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Diagnostics.PerformanceCounterPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Net.DnsPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Net.SocketPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Net.WebPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Security.Permissions.EnvironmentPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Read="COMPUTERNAME"/>
		/// 	<IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Read="*" Write="*" Append="*" PathDiscovery="*"/>
		/// 	<IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode, SerializationFormatter"/>
		/// </PermissionSet>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base call stores the standard exception fields that base(info, context) reads
			// back in the protected constructor.
			base.GetObjectData(info, context);
			// The value is stored even when null. The metadata object goes through the same
			// formatter, so its type has to be serializable by it.
			info.AddValue("ResponseMetadata", ResponseMetadata);
		}
	}
}
