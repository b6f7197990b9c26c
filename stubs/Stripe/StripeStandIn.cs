// Stand-in for Stripe, the billing service (not rebuilt here): Stripe.net's client that answers every request
// as Stripe does when the payment information cannot be charged. Only a test, by its own call, makes one that
// answers paid (each request then gets its object back with a new id).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Stripe.StandIn
{
    public class StripeStandIn : IStripeClient
    {
        readonly bool paid;

        public StripeStandIn(bool paid = false) { this.paid = paid; }

        public string ApiBase => null;
        public string ApiKey => null;
        public string ClientId => null;
        public string ConnectBase => null;
        public string FilesBase => null;
        public string MeterEventsBase => null;

        public Task<T> RequestAsync<T>(HttpMethod method, string path, BaseOptions options, RequestOptions requestOptions, CancellationToken cancellationToken = default)
            where T : IStripeEntity
        {
            if (!paid)
                throw new StripeException((HttpStatusCode)402, new StripeError
                {
                    Type = "card_error",
                    Code = "missing_payment_information",
                    Message = "No payment information on file can be charged."
                }, "No payment information on file can be charged.");
            var entity = Activator.CreateInstance<T>();
            typeof(T).GetProperty("Id")?.SetValue(entity, "tok_" + Guid.NewGuid().ToString("N"));
            return Task.FromResult(entity);
        }

        public Task<Stream> RequestStreamingAsync(HttpMethod method, string path, BaseOptions options, RequestOptions requestOptions, CancellationToken cancellationToken = default) =>
            throw new NotSupportedException();
    }
}
