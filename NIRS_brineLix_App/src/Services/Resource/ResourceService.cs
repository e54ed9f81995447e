/*
 * Reads embedded assembly resources as text and, through the serialization service, as typed
 * objects. LoadResourceAs builds on LoadResource, so both share its failures. Every failure
 * becomes a ResourceException with its own identifier: a failed open or read, a missing resource,
 * or content that cannot be deserialized or yields null.
 */
using System;
using System.IO;
using System.Reflection;
using NIRS_brineLix_App.Exceptions;
using NIRS_brineLix_App.Exceptions.Resource;
using NIRS_brineLix_App.Exceptions.Serialization;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Services.Serialization;

namespace NIRS_brineLix_App.Services.Resource
{
    public class ResourceService : IResourceService
    {
        private readonly ISerializationService _serializationService;

        public ResourceService(ISerializationService serializationService)
        {
            Preconditions.ThrowIfNull(serializationService, nameof(serializationService));

            _serializationService = serializationService;
        }

        public string LoadResource(string name, Assembly assembly)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(name, nameof(name));
            Preconditions.ThrowIfNull(assembly, nameof(assembly));

            string value = null;
            try
            {
                // GetManifestResourceStream returns null for an unknown name, so a missing
                // resource leaves value null rather than throwing.
                using (Stream stream = assembly.GetManifestResourceStream(name))
                {
                    if (stream != null)
                    {
                        using (var sr = new StreamReader(stream))
                        {
                            value = sr.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from opening or reading the stream is wrapped as a loading
                // failure.
                throw new ResourceException(ErrorIdentifier.APP0701_Resource_LoadingFailed, e);
            }

            // This throw sits outside the try, so a missing resource is reported as not available
            // and not rewrapped as a loading failure.
            return value ?? throw new ResourceException(ErrorIdentifier.APP0702_Resource_NotAvailable);
        }

        public T LoadResourceAs<T>(string name, Assembly assembly)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(name, nameof(name));
            Preconditions.ThrowIfNull(assembly, nameof(assembly));

            // ResourceExceptions from LoadResource pass through unchanged.
            string resourceAsString = LoadResource(name, assembly);
            T resourceAsObject;
            try
            {
                resourceAsObject = _serializationService.Deserialize<T>(resourceAsString);
            }
            catch (DeserializationException e)
            {
                // Keeps the display error taken from the deserialization failure so it still
                // reaches the user.
                throw new ResourceException(ErrorIdentifier.APP0703_Resource_InvalidFormat, e) { DisplayError = e.DisplayError };
            }

            // Catches content that parses but yields nothing; for example, a resource whose text
            // is the JSON literal null deserializes to null and lands here.
            if (resourceAsObject == null)
            {
                throw new ResourceException(ErrorIdentifier.APP0703_Resource_InvalidFormat);
            }
            return resourceAsObject;
        }
    }
}
