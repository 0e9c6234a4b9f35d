/*
 * Builds and signs the JWT assertion for the OAuth service-account flow. The fields come from the
 * constructors or from JWTParams, and SetCertData supplies the key container bytes. Get
 * base64url-encodes the fixed RS256 header and a JSON claim set, then signs "header.claim" with
 * the certificate's private key using RSA with SHA-256. JWTParams is the shape that AuthManager
 * reads from a JSON resource.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess.Internal
{
    #region JWT
    public class JWT
    {
        public const string Header  = "{\"alg\":\"RS256\",\"typ\":\"JWT\"}";

        /// <summary>
        /// The lifetime used when no other is given; it is added to issueSeconds to form the exp
        /// claim.
        /// </summary>
        public const long DefaultExpirationSeconds  = 3600;

        public string user;
        public string scope;
        public string aud;

        /// <summary>
        /// Issue time in Unix seconds; the JWTParams constructor leaves it at 0, so callers must
        /// set it before Get.
        /// </summary>
        public long issueSeconds;
        public long expireSeconds   = DefaultExpirationSeconds;

        byte[] certData;

        public JWT() { }

        public JWT(string user, string scope, string aud, long startSeconds)
            : this( user, scope, aud, startSeconds, DefaultExpirationSeconds) { }

        public JWT(string user, string scope, string aud, long startSeconds, long expireSeconds)
        {
            this.user           = user;
            this.scope          = scope;
            this.aud            = aud;

            this.issueSeconds   = startSeconds;
            this.expireSeconds  = expireSeconds;
        }

        /// <summary>
        /// Neither issueSeconds nor the key bytes come from JWTParams; AuthManager sets both
        /// afterwards.
        /// </summary>
        public JWT(JWTParams jwtParams)
        {
            this.user           = jwtParams.user;
            this.scope          = jwtParams.scope;
            this.aud            = jwtParams.aud;
            this.expireSeconds  = jwtParams.expireSeconds;
        }

        /// <summary>
        /// Returns this so that calls can be chained.
        /// </summary>
        public JWT SetUser(string user)
        {
            this.user           = user;
            return this;
        }

        public JWT SetScope(string scope)
        {
            this.scope          = scope;
            return this;
        }

        public void SetCertData(byte[] certData)
        {
            this.certData = certData;
        }

        #region certificate & signature

        private X509Certificate2 LoadCertificate()
        {
            string password                 = "notasecret";
            // The Exportable flag is required because GetKey exports the private key with
            // ExportCspBlob(true).
            X509Certificate2 certificate    = new X509Certificate2(certData,
                                                                password,
                                                                X509KeyStorageFlags.Exportable);

            return certificate;
        }

        private RSACryptoServiceProvider GetKey(X509Certificate2 certificate)
        {
            // Copies the certificate's RSA private key, private parameters included, into a new
            // provider that GetSignature then signs with.
            RSACryptoServiceProvider key    = (RSACryptoServiceProvider)certificate.PrivateKey;
            byte[] secretKey                = key.ExportCspBlob(true);

            RSACryptoServiceProvider key1   = new RSACryptoServiceProvider();
            key1.ImportCspBlob(secretKey);

            return key1;
        }

        // Computes the signature for the specified data.
        private byte[] GetSignature(string base64Header, string base64Claim)
        {
            // The signed input is the two encoded pieces joined by a dot, exactly as they appear
            // in the final token.
            string privateKeyText   = base64Header + "." + base64Claim;
            byte[] textBytes        = System.Text.Encoding.ASCII.GetBytes(privateKeyText);

            X509Certificate2 certificate    = LoadCertificate();
            RSACryptoServiceProvider key    = GetKey(certificate);

            // RSA PKCS#1 v1.5 with SHA-256, matching the RS256 header.
            byte[] signatureBytes           = key.SignData(textBytes, "SHA256");

            return signatureBytes;
        }
        #endregion

        #region JWT funcs
        /// <summary>
        /// Gets packed JWT.
        /// </summary>
        public string Get()
        {
            //header piece
            string base64Header = EncodeToBase64Url(Header);

            //claim piece
            string base64Claim = EncodeToBase64Url(GetClaimJson());

            //signature piece
            string base64Signature = EncodeToBase64Url(GetSignature(base64Header, base64Claim));

            // Three base64url pieces separated by dots: header.claim.signature.
            return base64Header + "." + base64Claim + "." + base64Signature;
        }

        /// <summary>
        /// Get claim json.
        /// </summary>
        private string GetClaimJson()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // The user field is sent as the iss claim.
            dict["iss"]                     = user;
            dict["scope"]                   = scope;
            dict["aud"]                     = aud;
            // exp is the issue time plus the lifetime; e.g. issueSeconds 1000 and expireSeconds
            // 3600 give exp 4600 and iat 1000.
            dict["exp"]                     = issueSeconds + expireSeconds;
            dict["iat"]                     = issueSeconds;

            return LitJson.JsonMapper.ToJson(dict);
        }

        private string EncodeToBase64Url(byte[] textBytes)
        {
            var base64      = Convert.ToBase64String(textBytes);
            // Padding is removed and '+' and '/' become '-' and '_', e.g. "a+b/c=" becomes
            // "a-b_c".
            var base64Url   = base64.Replace("=", string.Empty).Replace('+', '-').Replace('/', '_');
            return base64Url;
        }

        private string EncodeToBase64Url(string text)
        {
            return EncodeToBase64Url(System.Text.Encoding.UTF8.GetBytes(text));
        }

        private string DecodeFromBase64Url(string base64EncodedData)
        {
            var base64EncodedBytes  = Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
        #endregion
    }
    #endregion

    #region JWTParams
    public class JWTParams
    {
        public string user;
        public string scope;
        public string aud;
        public int expireSeconds;
        /// <summary>
        /// The Resources path of the key asset that AuthManager.GetCertData loads.
        /// </summary>
        public string keyPath;

        public override string ToString()
        {
            // Lists every field, for logging.
            return string.Format("[JWTParams: user={0}, scope={1}, aud={2}, expireSeconds={3}, keyPath={4}]", user, scope, aud, expireSeconds, keyPath);
        }
    }
    #endregion
}
