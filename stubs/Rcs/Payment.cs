// Stand-in of the Rcs SDK's Payment: no store is reached. Initializing succeeds with the chosen provider and an
// empty catalog; the wallet holds no vouchers; restoring finds nothing; a purchase answers unpaid (error Failed).
using System;
using System.Collections.Generic;

namespace Rcs
{
	public class Payment : IDisposable
	{
		public enum CatalogBackend { FlightdeckcatalogBackend, ApcatalogBackend }
		public enum ErrorCode { Ok, NotInitialized, Failed }
		public enum ProductType { Consumable, NonConsumable }
		public enum PaymentStatus { Failed }

		[Flags]
		public enum PaymentCapabilities { None = 0, CapabilityFlagApcatalog = 1 }

		const string DefaultProvider = "Simulator";

		public class Product
		{
			readonly string _id;
			readonly ProductType _type;
			internal Product(string id, ProductType type) { _id = id; _type = type; }
			public string GetId() { return _id; }
			public ProductType GetProductType() { return _type; }
		}

		public class Info
		{
			readonly string _productId;
			readonly PaymentStatus _status;
			internal Info(string productId, PaymentStatus status) { _productId = productId; _status = status; }
			public string GetProductId() { return _productId; }
			public PaymentStatus GetStatus() { return _status; }
		}

		public class Voucher
		{
			readonly string _id, _sourceType, _sourceId;
			readonly bool _consumable;
			internal Voucher(string id, bool consumable, string sourceType, string sourceId)
			{
				_id = id; _consumable = consumable; _sourceType = sourceType; _sourceId = sourceId;
			}
			public string GetId() { return _id; }
			public bool IsConsumable() { return _consumable; }
			public string GetSourceType() { return _sourceType; }
			public string GetSourceId() { return _sourceId; }
		}

		readonly Session _session;
		readonly CatalogBackend _backend;
		readonly string _provider;
		readonly List<Product> _catalog = new List<Product>();
		readonly List<Voucher> _vouchers = new List<Voucher>();
		bool _initialized;

		public Payment(Session session, CatalogBackend backend, string catalogName = "", string provider = null)
		{
			_session = session;
			_backend = backend;
			_provider = string.IsNullOrEmpty(provider) ? DefaultProvider : provider;
		}

		public static List<string> GetProviders()
		{
			return new List<string> { DefaultProvider };
		}

		public string GetProviderName() { return _provider; }
		public bool IsInitialized() { return _initialized; }

		public PaymentCapabilities GetCapabilities()
		{
			return _backend == CatalogBackend.ApcatalogBackend ? PaymentCapabilities.CapabilityFlagApcatalog : PaymentCapabilities.None;
		}

		public ErrorCode Initialize(Action<string> onSuccess, Action<ErrorCode, string> onError, Action<Info> onProgress)
		{
			_initialized = true;
			if (onSuccess != null)
				onSuccess(_provider);
			return ErrorCode.Ok;
		}

		public List<Product> GetCatalog() { return new List<Product>(_catalog); }
		public List<Voucher> GetVouchers() { return new List<Voucher>(_vouchers); }

		public ErrorCode FetchWallet(Action<string> onSuccess, Action<ErrorCode, string> onError)
		{
			if (!_initialized)
				return ErrorCode.NotInitialized;
			if (onSuccess != null)
				onSuccess("wallet: " + _vouchers.Count + " vouchers");
			return ErrorCode.Ok;
		}

		public ErrorCode RestorePurchases(Action<string> onSuccess, Action<ErrorCode, string> onError, Action<Info> onProgress)
		{
			if (!_initialized)
				return ErrorCode.NotInitialized;
			if (onSuccess != null)
				onSuccess("nothing to restore");
			return ErrorCode.Ok;
		}

		/// <summary>Buys a product: unpaid, the error callback answers Failed.</summary>
		public ErrorCode PurchaseProduct(Product product, Action<Info> onSuccess, Action<ErrorCode, Info> onError, Action<Info> onProgress)
		{
			if (!_initialized)
				return ErrorCode.NotInitialized;
			if (onError != null)
				onError(ErrorCode.Failed, new Info(product != null ? product.GetId() : string.Empty, PaymentStatus.Failed));
			return ErrorCode.Ok;
		}

		public ErrorCode ConsumeVoucher(Voucher voucher, Action<string> onSuccess, Action<ErrorCode, string> onError)
		{
			if (!_initialized)
				return ErrorCode.NotInitialized;
			if (voucher == null || !voucher.IsConsumable() || !_vouchers.Remove(voucher))
			{
				if (onError != null)
					onError(ErrorCode.Failed, "voucher not in the wallet");
				return ErrorCode.Ok;
			}
			if (onSuccess != null)
				onSuccess(voucher.GetId());
			return ErrorCode.Ok;
		}

		public void Dispose()
		{
			_initialized = false;
		}
	}
}
