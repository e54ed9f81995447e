/*
 * Builds error message text from string resources in the given ResourceManager. A subject is one
 * resource. A body joins several resources, each followed by a space, and skips names that aren't
 * found. Overloads can append an identifier in parentheses or fill format placeholders from args;
 * the args overloads first build the plain body through the matching overload.
 */
using System.Resources;
using System.Text;
using NIRS_brineLix_App.Extensions;

namespace NIRS_brineLix_App.Models.Error
{
    public class ErrorMessageCreator
    {
        private readonly ResourceManager _resourceManager;

        public ErrorMessageCreator(ResourceManager resourceManager)
        {
            Preconditions.ThrowIfNull(resourceManager, nameof(resourceManager));

            _resourceManager = resourceManager;
        }

        public string CreateSubject(string resourceName)
        {
            return _resourceManager.GetStringOrEmpty(resourceName);
        }

        public string CreateBody(string[] resourceNames)
        {
            // A null or empty list yields an empty body rather than an exception.
            if (resourceNames == null || resourceNames.Length == 0)
            {
                return "";
            }

            var sb = new StringBuilder();
            foreach (var resourceName in resourceNames)
            {
                if (_resourceManager.TryGetString(resourceName, out var part))
                {
                    // Every found part keeps a trailing space, so parts A and B give "A B ".
                    sb.Append(part).Append(' ');
                }
            }

            return sb.ToString();
        }

        public string CreateBody(string identifier, string[] resourceNames)
        {
            if (resourceNames == null || resourceNames.Length == 0)
            {
                // With no resource names the identifier alone is the body, or empty text when it
                // is null.
                return identifier ?? "";
            }

            var sb = new StringBuilder();
            foreach (var resourceName in resourceNames)
            {
                if (_resourceManager.TryGetString(resourceName, out var part))
                {
                    sb.Append(part).Append(' ');
                }
            }

            if (identifier != null)
            {
                // E.g. parts A and B with identifier E7 give "A B (E7)".
                sb.Append('(').Append(identifier).Append(')');
            }

            return sb.ToString();
        }

        public string CreateBody(string[] resourceNames, params object[] args)
        {
            var body = CreateBody(resourceNames);
            if (args == null || args.Length == 0)
            {
                return body;
            }

            // When the resource text has malformed placeholders, or refers to an index beyond
            // args, string.Format throws FormatException and the unformatted body is returned
            // instead.
            try
            {
                return string.Format(body, args);
            }
            catch (System.FormatException)
            {
                return body;
            }
        }

        public string CreateBody(string identifier, string[] resourceNames, params object[] args)
        {
            var body = CreateBody(identifier, resourceNames);
            if (args == null || args.Length == 0)
            {
                return body;
            }

            try
            {
                return string.Format(body, args);
            }
            catch (System.FormatException)
            {
                return body;
            }
        }
    }
}
