/*
 * Stand-in for the maker's native crypto library alps_libcrypto.dll, which cannot be had here.
 * It exports the five functions that MP4VerifyLib's ALPSWrapper declares and hands the work to
 * OpenSSL's libcrypto. Built as libalps_libcrypto.so, which Mono loads for "alps_libcrypto.dll".
 */
#define OPENSSL_SUPPRESS_DEPRECATED
#include <stdint.h>
#include <string.h>
#include <openssl/core_names.h>
#include <openssl/evp.h>
#include <openssl/param_build.h>
#include <openssl/rsa.h>
#include <openssl/sha.h>
#include <openssl/x509.h>

#define ALPS_MAX_RSA_BYTE 256
#define ALPS_MAX_E_LEN 8
#define S_RSA_HASH_SHA256 2

/* Same layout as ALPSWrapper.E_CRT_KEY: values right-aligned, zero-padded in front. */
typedef struct {
    uint8_t byN[ALPS_MAX_RSA_BYTE];
    uint8_t byE[ALPS_MAX_E_LEN];
    uint8_t byCode[ALPS_MAX_RSA_BYTE * 2];
    uint16_t wNLength;
    uint16_t wELength;
    uint16_t wCodeLength;
} E_CRT_KEY;

/* Same layout as ALPSWrapper.S_SHA256_CTX; the caller keeps it between calls. */
typedef struct {
    uint32_t Intermediate_Hash[8];
    uint32_t Length_Low;
    uint32_t Length_High;
    uint16_t Message_Block_Index;
    uint8_t Message_Block[64];
    int32_t Computed;
    int32_t Corrupted;
} S_SHA256_CTX;

/* The caller's struct carries OpenSSL's SHA-256 state field by field. */
static void load_state(const S_SHA256_CTX *c, SHA256_CTX *s)
{
    for (int i = 0; i < 8; i++)
        s->h[i] = (SHA_LONG)c->Intermediate_Hash[i];
    s->Nl = (SHA_LONG)c->Length_Low;
    s->Nh = (SHA_LONG)c->Length_High;
    memcpy(s->data, c->Message_Block, sizeof(s->data));
    s->num = c->Message_Block_Index;
    s->md_len = SHA256_DIGEST_LENGTH;
}

static void store_state(const SHA256_CTX *s, S_SHA256_CTX *c)
{
    for (int i = 0; i < 8; i++)
        c->Intermediate_Hash[i] = s->h[i];
    c->Length_Low = s->Nl;
    c->Length_High = s->Nh;
    memcpy(c->Message_Block, s->data, sizeof(c->Message_Block));
    c->Message_Block_Index = (uint16_t)s->num;
}

int32_t s_sha256_init(S_SHA256_CTX *ctx)
{
    SHA256_CTX s;
    if (ctx == NULL || SHA256_Init(&s) != 1)
        return -1;
    memset(ctx, 0, sizeof(*ctx));
    store_state(&s, ctx);
    return 0;
}

int32_t s_sha256_update(S_SHA256_CTX *ctx, const uint8_t *msg, uint32_t len)
{
    SHA256_CTX s;
    if (ctx == NULL || (msg == NULL && len > 0) || ctx->Computed || ctx->Corrupted)
        return -1;
    load_state(ctx, &s);
    if (SHA256_Update(&s, msg, len) != 1) {
        ctx->Corrupted = 1;
        return -1;
    }
    store_state(&s, ctx);
    return 0;
}

int32_t s_sha256_final(S_SHA256_CTX *ctx, uint8_t *digest)
{
    SHA256_CTX s;
    if (ctx == NULL || digest == NULL || ctx->Computed || ctx->Corrupted)
        return -1;
    load_state(ctx, &s);
    if (SHA256_Final(digest, &s) != 1)
        return -1;
    ctx->Computed = 1;
    return 0;
}

/* Fills the key's modulus and exponent from a DER certificate; 0 on success. */
int s_rsa_public_setkey_by_cert(E_CRT_KEY *key, const uint8_t *cert, uint32_t certlen)
{
    const unsigned char *p = cert;
    BIGNUM *n = NULL, *e = NULL;
    int ret = -1;
    if (key == NULL || cert == NULL)
        return -1;
    X509 *x509 = d2i_X509(NULL, &p, (long)certlen);
    EVP_PKEY *pkey = x509 ? X509_get0_pubkey(x509) : NULL;
    if (pkey != NULL && EVP_PKEY_is_a(pkey, "RSA")
        && EVP_PKEY_get_bn_param(pkey, OSSL_PKEY_PARAM_RSA_N, &n)
        && EVP_PKEY_get_bn_param(pkey, OSSL_PKEY_PARAM_RSA_E, &e)
        && BN_num_bytes(n) <= ALPS_MAX_RSA_BYTE && BN_num_bytes(e) <= ALPS_MAX_E_LEN) {
        memset(key, 0, sizeof(*key));
        BN_bn2binpad(n, key->byN, ALPS_MAX_RSA_BYTE);
        BN_bn2binpad(e, key->byE, ALPS_MAX_E_LEN);
        key->wNLength = (uint16_t)BN_num_bytes(n);
        key->wELength = (uint16_t)BN_num_bytes(e);
        ret = 0;
    }
    BN_free(n);
    BN_free(e);
    X509_free(x509);
    return ret;
}

/* RSASSA-PSS with MGF1: 0 valid, -1 bad input, 1 signature does not match. */
int s_rsa_verify_pkcs1_pss(E_CRT_KEY *key, const uint8_t *sign, uint32_t signlen,
                           const uint8_t *hash, uint32_t hashtype, int saltlen)
{
    int ret = -1;
    if (key == NULL || sign == NULL || hash == NULL || hashtype != S_RSA_HASH_SHA256
        || key->wNLength == 0 || key->wNLength > ALPS_MAX_RSA_BYTE
        || key->wELength == 0 || key->wELength > ALPS_MAX_E_LEN)
        return -1;
    BIGNUM *n = BN_bin2bn(key->byN + ALPS_MAX_RSA_BYTE - key->wNLength, key->wNLength, NULL);
    BIGNUM *e = BN_bin2bn(key->byE + ALPS_MAX_E_LEN - key->wELength, key->wELength, NULL);
    OSSL_PARAM_BLD *bld = OSSL_PARAM_BLD_new();
    OSSL_PARAM *params = NULL;
    EVP_PKEY_CTX *fromctx = EVP_PKEY_CTX_new_from_name(NULL, "RSA", NULL);
    EVP_PKEY_CTX *verifyctx = NULL;
    EVP_PKEY *pkey = NULL;
    if (n && e && bld && fromctx
        && OSSL_PARAM_BLD_push_BN(bld, OSSL_PKEY_PARAM_RSA_N, n)
        && OSSL_PARAM_BLD_push_BN(bld, OSSL_PKEY_PARAM_RSA_E, e)
        && (params = OSSL_PARAM_BLD_to_param(bld)) != NULL
        && EVP_PKEY_fromdata_init(fromctx) == 1
        && EVP_PKEY_fromdata(fromctx, &pkey, EVP_PKEY_PUBLIC_KEY, params) == 1
        && (verifyctx = EVP_PKEY_CTX_new(pkey, NULL)) != NULL
        && EVP_PKEY_verify_init(verifyctx) == 1
        && EVP_PKEY_CTX_set_rsa_padding(verifyctx, RSA_PKCS1_PSS_PADDING) == 1
        && EVP_PKEY_CTX_set_signature_md(verifyctx, EVP_sha256()) == 1
        && EVP_PKEY_CTX_set_rsa_mgf1_md(verifyctx, EVP_sha256()) == 1
        && EVP_PKEY_CTX_set_rsa_pss_saltlen(verifyctx, saltlen) == 1) {
        ret = EVP_PKEY_verify(verifyctx, sign, signlen, hash, SHA256_DIGEST_LENGTH) == 1 ? 0 : 1;
    }
    EVP_PKEY_CTX_free(verifyctx);
    EVP_PKEY_free(pkey);
    EVP_PKEY_CTX_free(fromctx);
    OSSL_PARAM_free(params);
    OSSL_PARAM_BLD_free(bld);
    BN_free(n);
    BN_free(e);
    return ret;
}
